/*
 * Shows a popup that lists troops for one wonder in a looping vertical scroll list. On load, the
 * list is built from the TemplateTroop object, with ProviderData as the callback that fills each
 * UIMapQuarterSlotItem by index. Each showing calls ShowQuarterInfo. OnRecallWonderTroop calls it
 * again, but only when the recalled wonder matches the shown data.
 */
namespace UI
{
	using GameCommon;
	using GameCommon.Cfg;
	using GameEvent;
	using Logic;
	using GARBEZO;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.UI;

	[Identifier(2005588629)]
	[UIDescribe("Assets/Res/UI/Prefab/Map/UIMapQuarterList.prefab", "Window", UILabel.Popup)]
	public class UIMapQuarterList : UIBase<UIMapQuarterData>
	{
		protected GameObject mGoTemplateTroop;
		protected GameObject mGoTxtNone;
		protected GameObject mGoTroopList;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectTroopList;
		protected GARBEZOText mGARBEZOTextTitle;
		protected GARBEZOImage mGARBEZOImageHero;
		protected GameObject mBtnBtnClose;

		private void OnAutoLoad()
		{
			mGoTemplateTroop = GameObject.FindByFullPath("Root/Animation/TroopList/Viewport/TemplateTroop");
			mGoTxtNone = GameObject.FindByFullPath("Root/Animation/Txt_None");
			mGoTroopList = GameObject.FindByFullPath("Root/Animation/TroopList");
			mLoopVerticalScrollRectTroopList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/TroopList");
			mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Title");
			mGARBEZOImageHero = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG/mask/Hero");
			UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The scroll list is created once per load, not per showing; later showings reuse it
			// and only refill through ShowQuarterInfo.
			LoopScrollFactory.Create<UIMapQuarterSlotItem>(mLoopVerticalScrollRectTroopList, mGoTemplateTroop, ProviderData);
		}

		protected override void OnShown()
		{
			base.OnShown();
			ShowQuarterInfo();
		}

		private void OnRecallWonderTroop(long wonderId)
		{
			// Recalls for other wonders are ignored, so only the wonder this popup shows triggers
			// a refresh.
			if (wonderId != Data.wonderId)
			{
				return;
			}

			ShowQuarterInfo();
		}
		
		private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		private void ShowQuarterInfo()
		{
		}

		private void ProviderData(UIMapQuarterSlotItem item, int index)
		{
		}
	}
}
