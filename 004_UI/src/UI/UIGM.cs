/*
 * A debug command window that lists command groups from GMData in a scrolling list and sends
 * commands to the GMDebug singleton. OnLoad binds the nodes and registers ProvideData to fill each
 * UIGMUnit row. OnShown builds a fresh GMData and sets the row count. Later row counts come from
 * Refresh, which runs when the search text changes or when GMData calls onRefresh. Each group's
 * expanded state is stored in mGmData.ShowGroup, keyed by group title. OnClickExpand writes to it
 * and ProvideData reads from it.
 */
namespace UI
{
	using System;
	using UnityEngine;
	using System.Linq;
	using GARBEZO;
	using GARBEZO.UI;
	using DG.Tweening;
	using UnityEngine.UI;
	using BehaviorDesigner.Runtime;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using EventTriggerType = GARBEZO.EventTriggerType;
	using System.Collections.Generic;
	using GameCommon;
	using GMDebug;
	using Cysharp.Threading.Tasks;

	[Identifier(838706691)]
	[UIDescribe(AssetId="Assets/Res/UI/Prefab/UIGM.prefab", Level=UILabel.Window)]
	public class UIGM : UIBase
	{
		protected GameObject mGoUIGMUnit;
		protected GameObject mGoScrollContent;
		protected GARBEZOText mGARBEZOTextInputTxt;
		protected GARBEZOInputField mGARBEZOInputFieldInputGM;
		protected GARBEZOImage mGARBEZOImageBtnSwitch;
		protected GARBEZOInputField mGARBEZOInputFieldSearch;
		protected GameObject mBtnCloseBtn;
		protected GameObject mBtnBtn;
		protected GameObject mBtnBtnSwitch;
		
		private void OnAutoLoad()
		{
			this.mGoUIGMUnit = this.GameObject.FindByFullPath("Root/Content/MissionList/scroll_view/ViewPort/Content/UIGMUnit");
			this.mGoScrollContent = this.GameObject.FindByFullPath("Root/Content/MissionList/scroll_view/ViewPort/Content");
			this.mGARBEZOTextInputTxt = this.GameObject.GetComponent<GARBEZOText>("Root/Content/InputGM/InputTxt");
			this.mGARBEZOInputFieldInputGM = this.GameObject.GetComponent<GARBEZOInputField>("Root/Content/InputGM");
			this.mGARBEZOImageBtnSwitch = this.GameObject.GetComponent<GARBEZOImage>("Root/Content/Btn_switch");
			this.mGARBEZOInputFieldSearch = this.GameObject.GetComponent<GARBEZOInputField>("Root/Content/Search");
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/Title/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/Btn", OnBtnBtnTrigger, out mBtnBtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/Btn_switch", OnBtnBtnSwitchTrigger, out mBtnBtnSwitch);
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			// The controller calls ProvideData for each row when the row count is set, so it must
			// be registered before any RefreshChildCount call.
			mChildGroupController = ChildGroupController.Get(mGoScrollContent);
			mChildGroupController.AddRefreshBarEvent<UIGMUnit>(ProvideData);
			mGARBEZOInputFieldSearch.onValueChanged.AddListener(OnInputFieldValueChanged);
		}

		GMData mGmData;
		ChildGroupController mChildGroupController;
		GMGroupData mSearchGroupData;

		void OnInputFieldValueChanged(string inputText)
		{
			// mSearchGroupData is replaced on every keystroke, but the row count is only
			// recomputed when the out flag is true.
			mSearchGroupData = mGmData.Search(inputText, out var showSearchBar);
			if (showSearchBar)
				Refresh();
		}
		
		protected override void OnShown()
		{
			base.OnShown();

			// The lambda hands GMData a way to reach the GMDebug singleton. A new GMData, with its
			// own ShowGroup map, is built every time the window is shown.
			mGmData = new GMData(() => Singleton<global::GMDebug.GMDebug>.Instance);
			mGmData.onRefresh = Refresh;
	
			// The out flag is ignored here. The count set next covers only the named groups.
			mSearchGroupData = mGmData.Search(mGARBEZOInputFieldSearch.text, out bool showSearch, false);
			mChildGroupController.RefreshChildCount(mGmData.gmMethodGroupKeys.Count);
		}

		void Refresh()
		{
			int cnt = mGmData.gmMethodGroupKeys.Count;
			// The search row sits in front of the groups, so 5 groups with a non-empty search
			// result give 6 rows.
			if (ShowSearchGroup) cnt++;
			mChildGroupController.RefreshChildCount(cnt);
		}

		/// <summary>
		/// The search row counts only when the last search produced a group with at least one
		/// method.
		/// </summary>
		bool ShowSearchGroup => mSearchGroupData != null && mSearchGroupData.mMethodDatas.Count > 0;
		
		protected override void OnHidden()
		{
			base.OnHidden();
		}
		
		protected override void OnDestroyed()
		{
		}
		
		/// <summary>
		/// Maps a row index to a group. With the search row shown, row 0 is the search group and
		/// row 3 reads gmMethodGroupKeys[2]. A title missing from ShowGroup leaves the flag false,
		/// so the group is drawn collapsed.
		/// </summary>
		void ProvideData(int dataIndex, UIGMUnit unit)
		{
			// The callbacks are assigned on every fill, so any row passed in reports to this
			// window.
			unit.OnClick = OnClickSend;
			unit.OnBtnExpand = OnClickExpand;

			if (ShowSearchGroup)
			{
				if (dataIndex == 0)
				{
					mGmData.ShowGroup.TryGetValue(mSearchGroupData.GroupTitle, out var show);
					unit.Refresh(mSearchGroupData, show);
					return;
				}

				dataIndex--;
			}

			string groupName = mGmData.gmMethodGroupKeys[dataIndex];
			var groupData = mGmData.gmMethodGroup[groupName];
			mGmData.ShowGroup.TryGetValue(groupName, out var showDetail);
			unit.Refresh(groupData, showDetail);
		}
		
		void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		
		void OnBtnBtnSwitchTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIRoleSwitch>();
		}

		/// <summary>
		/// Any null or empty parameter aborts the send silently. A one-key group whose title equals
		/// the clicked name runs through GMData asynchronously, and its task is not awaited.
		/// </summary>
		void OnClickSend(GMGroupData groupData, string methodName, List<string> param)
		{
			if (param.Any(string.IsNullOrEmpty))
			{
				return;
			}

			if (groupData.mOneKey && groupData.GroupTitle == methodName)
			{
				mGmData.InvokeGroupMethod(groupData.GroupTitle).Forget();
				return;
			}
			
			// Joins the name and parameters with single spaces. For example, name "AddItem" with
			// ["101","5"] becomes "AddItem 101 5". The window stays open afterwards.
			var paramCount = param.Count;
			var paramDesc = methodName;
			for (int i = 0; i < paramCount; i++)
			{
				paramDesc = $"{paramDesc} {param[i]}";
			}
			
			Singleton<global::GMDebug.GMDebug>.Instance.DispatchGM(paramDesc);

		}
		
		/// <summary>
		/// Sends the typed line as-is and then closes the window. Empty text does nothing.
		/// </summary>
		void OnBtnBtnTrigger(GameObject go, PointerEventData data)
		{
			var inputText = mGARBEZOInputFieldInputGM.text;
			if (string.IsNullOrEmpty(inputText)) return;
			
			Singleton<global::GMDebug.GMDebug>.Instance.DispatchGM(inputText);
			CloseSelf();
		}

		/// <summary>
		/// Only records the state. UIGMUnit has already shown or hidden its own content before
		/// calling this.
		/// </summary>
		void OnClickExpand(string groupName, bool show)
		{
			mGmData.ShowGroup[groupName] = show;
		}
	}
	
}
