/*
 * One collapsible group row with a title, an expand toggle, and a content area of UIGMMethondUnit
 * children. Refresh sets the title and expanded state. It then draws one child per method when
 * NeedDrawMethod is set, or a single child for mOneKeyMethod otherwise. A child click passes
 * through OnClickUnit, which adds this group and forwards to UIGM. The toggle flips the content
 * and reports the title and new state to UIGM for storage in ShowGroup.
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
	using GameCommon;
	using GMDebug;
    using System.Collections.Generic;

    [UINodeDescribe(typeof(UIGM), "Root/Content/MissionList/scroll_view/ViewPort/Content/UIGMUnit")]
	public class UIGMUnit : UIWidget
	{
		GameObject mGoUp;
		GameObject mGoDown;
		GameObject mGoContent;
		GameObject mGoUIGMMethondUnit;
		GARBEZOText mGARBEZOTextTitle;
		GameObject mBtnExpand;
		
		public UIGMUnit(){}
		public UIGMUnit(GameObject go) { GameObject = go; }
		public Action<GMGroupData, string,List<string>> OnClick;
		public Action<string, bool> OnBtnExpand;
		
		void OnAutoLoad()
		{
			mGoUp = this.mGo.FindByFullPath("Root/Expand/Up");
			mGoDown = this.mGo.FindByFullPath("Root/Expand/Down");
			mGoContent = this.mGo.FindByFullPath("Content");
			mGoUIGMMethondUnit = this.mGo.FindByFullPath("Content/UIGMMethondUnit");
			mGARBEZOTextTitle = this.mGo.GetComponent<GARBEZOText>("Root/Title");
			mBtnExpand = this.mGo.FindByFullPath("Root/Expand");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnExpand, OnBtnExpandTrigger);
			
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			mChildGroupController = ChildGroupController.Get(mGoContent);
			
			mChildGroupController.AddRefreshBarEvent<UIGMMethondUnit>(OnUnitRefresh);
		}

		private ChildGroupController mChildGroupController;
		private GMGroupData mGroupData;
		

		/// <summary>
		/// The children are filled directly in Refresh after the count is set, and this callback
		/// does nothing.
		/// </summary>
		void OnUnitRefresh(int index, UIGMMethondUnit unit)
		{
			
		}

		public void Refresh(GMGroupData data, bool show)
		{
			mGroupData = data;
			
			mGARBEZOTextTitle.text = mGroupData.GroupTitle;
			
			ShowDetail(show);
			
			if (data.NeedDrawMethod)
			{
				var refreshMethodCount = data.mMethodDatas.Count;
				// Each child gets its OnClick reset on every refresh, so clicks always carry the
				// group currently held in mGroupData.
				mChildGroupController.RefreshChildCount(mGroupData.mMethodDatas.Count);
				for (int i = 0; i < refreshMethodCount; i++)
				{
					var unit = mChildGroupController.GetChildBindObject<UIGMMethondUnit>(i);
					unit.OnClick = OnClickUnit;
					unit.Refresh(mGroupData.mMethodDatas[i]);
				}
				
				return;
			}

			// A group without drawn methods shows a single row for mOneKeyMethod. UIGM then
			// decides, from mOneKey and whether the clicked name equals the title, whether to
			// invoke the whole group.
			var count = 1;
			mChildGroupController.RefreshChildCount(count);
			for (int i = 0; i < count; i++)
			{
				var unit = mChildGroupController.GetChildBindObject<UIGMMethondUnit>(i);
				unit.OnClick = OnClickUnit;
				unit.Refresh(mGroupData.mOneKeyMethod);
			}

		}
		
		void ShowDetail(bool show)
		{
			mGoContent.SetActive(show);
		}

		void OnClickUnit(string methodName, List<string> param)
		{
			OnClick?.Invoke(mGroupData, methodName, param);
		}
		
		void OnBtnExpandTrigger(GameObject go, PointerEventData data)
		{
			// activeSelf is read after the toggle, so the value sent to UIGM is the new state.
			ShowDetail(!mGoContent.activeSelf);
			
			OnBtnExpand?.Invoke(mGroupData.GroupTitle,mGoContent.activeSelf);
		}
	}
}
