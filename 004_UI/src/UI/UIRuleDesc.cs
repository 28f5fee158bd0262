/*
 * A popup that shows rule titles and text from CRuleTips configs for a list of ids. ShowCheck
 * refuses an empty list, so OnShown can always read the first id. With several ids, a tab strip is
 * shown: the tab controller asks BindRuleTabData to label each tab, and OnClickTab swaps the body
 * text. With a single id, the strip is hidden.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
namespace UI
{
	public class UIRuleDescData : UIData
	{
		/// <summary>
		/// Order sets the tab order; the first id is shown on open.
		/// </summary>
		public IReadOnlyList<int> RuleIds;
	}
	[Identifier(-51651355)]
	[UIDescribe("Assets/Res/UI/Prefab/Public/UIRuleDesc.prefab", "Window", default(UILabel))]
	public class UIRuleDesc : UIBase<UIRuleDescData>
	{
		protected GameObject mGoTabs;
		protected GameObject mGoTab;
		protected TabGroupController mTabGroupControllerTabs;
		protected GARBEZOText mGARBEZOTextTitle;
		protected EmojiText mGARBEZOTextContent;
		protected GameObject mBtnBtnClose;

		protected override void OnLoad()
		{
			OnAutoLoad();
			mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
			mTabGroupControllerTabs.AddRefreshBarEvent<UIRuleTabSlotItem>(BindRuleTabData);
		}


		/// <summary>
		/// Returning false stops the window from opening, which guarantees that RuleIds[0] exists
		/// in OnShown.
		/// </summary>
		protected override bool ShowCheck(UIRuleDescData data)
		{
			var ruleIds = data.RuleIds;
			if (ruleIds == null || ruleIds.Count <= 0)
			{
				return false;
			}

			return true;
		}

		protected override void OnShown()
		{
			base.OnShown();

			ShowRuleTabInfos();
		  
			if (Data.RuleIds.Count > 1)
			{
				mGoTabs.SetActive(true);
				ShowRuleDescInfo(Data.RuleIds[0]);
				// The first tab is marked active to match the body text shown on the line above.
				mTabGroupControllerTabs.SwitchTab(0);
			}
			else
			{
				mGoTabs.SetActive(false);
				// ShowRuleTabInfos already set one child, so the count is set back to zero when
				// there is a single rule.
				mTabGroupControllerTabs.RefreshChildCount(0);
				ShowRuleDescInfo(Data.RuleIds[0]);
			}
		}

		private void BindRuleTabData(int index, UIRuleTabSlotItem tabSlotItem)
		{
			// Indexes beyond the id list are ignored, in case the controller holds more children
			// than ids.
			if (Data.RuleIds.Count <= index)
			{
				return;
			}

			var ruleId = Data.RuleIds[index];
			tabSlotItem.ShowTabInfo(ruleId);
		}
		
		private void OnClickTab(int obj)
		{
			if (Data.RuleIds.Count <= obj)
			{
				return;
			}
			
			ShowRuleDescInfo(Data.RuleIds[obj]);
		}

		private void ShowRuleTabInfos()
		{ 
			var ruleIdsCount = Data.RuleIds.Count;
			mTabGroupControllerTabs.RefreshChildCount(ruleIdsCount);
		}

		private void ShowRuleDescInfo(int ruleId)
		{
			var ruleCfg = CRuleTips.I(ruleId);
			if (ruleCfg == null)
			{
				// A missing config clears both texts so the previous rule's content does not
				// remain.
				mGARBEZOTextTitle.text = string.Empty;
				mGARBEZOTextContent.text = string.Empty;
				return;
			}
			
			// An empty title falls back to the key "Text_System_RulePopup_title".
			mGARBEZOTextTitle.text = string.IsNullOrEmpty(ruleCfg.Title) ? "Text_System_RulePopup_title" : ruleCfg.Title;
			mGARBEZOTextContent.text = ruleCfg.Content;
		}

		private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		private void OnAutoLoad()
		{
			mGoTabs = base.GameObject.FindByFullPath("Animation/Tabs");
			mGoTab = base.GameObject.FindByFullPath("Animation/Tabs/tab_group/tabs/1");
			mTabGroupControllerTabs = base.GameObject.GetComponent<TabGroupController>("Animation/Tabs");
			mGARBEZOTextTitle = base.GameObject.GetComponent<GARBEZOText>("Animation/Top/Title");
			mGARBEZOTextContent = base.GameObject.GetComponent<EmojiText>("Animation/Pages/Scroll View/Viewport/Content/Text");
			UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
		}
	}
}
