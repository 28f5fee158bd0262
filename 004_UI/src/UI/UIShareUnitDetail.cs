/*
 * Chat card type with no behavior of its own: loading and Refresh do nothing, and Jump returns
 * true for any rect.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Logic;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIShareUnitDetail.prefab")]
	public class UIShareUnitDetail : UIWidget, IUserDefineContentUIBase
	{
		protected override void OnLoad()
		{
		}

		public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
		{
		}

		public bool Jump(RectTransform a)
		{
			return true;
		}
	}
}
