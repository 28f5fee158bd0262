/*
 * Moves to the next guide step at once, without running the base Success.
 */
using GameCommon.Cfg;
using GameCommon.Guide;
using UnityEngine.EventSystems;

namespace UI.Guide.Action
{
	/// <summary>
	/// 默认处理
	/// </summary>
	[Guide(GuideTypeEnum.None)]
	public class DefaultGuide : GuideAction
	{
		protected override void Success()
		{
			OnNext(true);
		}
	}
}
