/*
 * Default guide precondition; it always succeeds on the first update.
 */
using GameCommon.Cfg;

namespace UI.Guide
{
	/// <summary>
	/// 播放引导前提条件
	/// </summary>
	public class ConditionTask : UIGuideTask
	{
		protected override void OnStart()
		{
			guideStatus = TaskStatus.None;
		}
		
		protected override void OnUpdate()
		{
			guideStatus = TaskStatus.Success;
		}
	}
}
