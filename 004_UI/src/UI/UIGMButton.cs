/*
 * A small button that opens the UIGM command window. It shows only when
 * PanelTabRecord.TabIndex.ShowGM is set. It also listens for the SwitchDebugUI event and closes
 * itself when that event carries false.
 */
namespace UI
{
	using UnityEngine;
	using GARBEZO;
	using GARBEZO.UI;
	using DG.Tweening;
	using UnityEngine.UI;
	using BehaviorDesigner.Runtime;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using EventTriggerType = GARBEZO.EventTriggerType;
	using GameCommon;
    using GameEvent;

    [Identifier(1621289749)]
	[UIDescribe(AssetId="Assets/Res/UI/Prefab/UIGMButton.prefab", Level=UILabel.Loading)]
	public class UIGMButton : UIBase
	{
		protected GameObject mBtnGM;
		
		private void OnAutoLoad()
		{
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "content/GM", OnBtnGMTrigger, out mBtnGM);
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override bool ShowCheck()
		{
			return PanelTabRecord.TabIndex.ShowGM;
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Registering with this as the owner lets UnregisterEvent remove every handler for
			// this object in one call.
			EventMgr.I.RegisterEvent<bool>(TEventType.SwitchDebugUI, OnSwitchDebugUI, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		private void OnSwitchDebugUI(bool isOn)
		{
			// A true value is ignored, so this handler can only close the button, never reopen it.
			if (!isOn)
			{
				CloseSelf();
			}
		}

		void OnBtnGMTrigger(GameObject arg0, PointerEventData arg1)
		{
			WndMgr.Show<UIGM>();
		}
	}
	
}
