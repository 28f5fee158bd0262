/*
 * Lets the player pick one of three auto-use modes for a single skill and saves the choice only
 * when it differs from the stored one. OnShown reads the stored mode into mCurrentAutoUseType, and
 * each row click replaces that pending value and redraws the rows, so the checkmark follows the
 * selection. The confirm button sends the request and closes the window on success; the return
 * button closes it without saving.
 */
using System;
using GameCommon;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using GameEvent;
using GARBEZO.UI;
using UnityEngine.UI;
using alteria;
using GARBEZO.Localization;
using Logic;
using GameCommon.Cfg;
using GameCommon.Hero;
using EventTriggerType = GARBEZO.EventTriggerType;
namespace UI
{
    [Identifier(699785213)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroSkillSetPop.prefab", "Window", UILabel.StackTop|UILabel.Fullscreen)]
    public class UIHeroSkillSetPop : UIBase<UIHeroSkillSetPopData>
    {
        #region 节点
		protected GameObject mGoUISkillChooseItem= null;
		protected ChildGroupController mChildGroupControllerChoose = null;
		protected GameObject mBtnUIBtnCommon = null;
		protected GameObject mBtnReturn = null;
		
		private void OnAutoLoad()
		{
			mGoUISkillChooseItem = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/Choose/UISkillChooseItem");
			mChildGroupControllerChoose = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "Root/Animation/Content/Choose");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
        #endregion
        
        #region 事件
        protected override void OnLoad()
		{
			OnAutoLoad();
			// Registers RefreshBarFunc as the callback that fills each child row when RefreshUI
			// sets the child count.
			mChildGroupControllerChoose.AddRefreshBarEvent<UISkillChooseItem>(RefreshBarFunc);
        }


        #endregion
		#region 节点事件
		/// <summary>
		/// The order here is the order of the rows on screen, and RefreshBarFunc reads a row's mode
		/// by its index.
		/// </summary>
		private List<SkillAutoUseType> AutoUseTypeList = new List<SkillAutoUseType>()
		{
			SkillAutoUseType.AutoUse,
			SkillAutoUseType.AutoClose,
			SkillAutoUseType.TipsUse,
		};
		
		[UINodeDescribe(typeof(UIHeroSkillSetPop), "Root/Animation/Content/Choose/UISkillChooseItem")]
		private class UISkillChooseItem : UIWidget{
		#region 节点
			private GameObject mGoCheckmark = null;
			public GameObject GoCheckmark {
				get { return mGoCheckmark; }
			}
			private GARBEZOText mGARBEZOTextDesc = null;
			public GARBEZOText GARBEZOTextDesc {
				get { return mGARBEZOTextDesc; }
			}
			private GameObject mBtnBackground = null;
			public GameObject BtnBackground {
				get { return mBtnBackground; }
			}

			public UISkillChooseItem()
			{
			}

			public UISkillChooseItem(GameObject go)
			{
				GameObject = go;
			}
			
			private void OnAutoLoad()
			{
				mGoCheckmark = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Background/Checkmark");
				mGARBEZOTextDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Desc");
				mBtnBackground = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Background");
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBackground, OnBtnBackgroundTrigger);
			}
			#endregion
			/// <summary>
			/// Set by Refresh, and read back by the window when the row is clicked.
			/// </summary>
			public SkillAutoUseType SkillAutoUseType { get; private set; }
			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			protected override void RegisterEvent()
			{
				base.RegisterEvent();
			}

			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				EventMgr.I.UnregisterEvent(this);
			}
			
			/// <summary>
			/// A single assignable callback rather than an event, so assigning it again on each
			/// refresh replaces the old handler instead of adding another.
			/// </summary>
			public Action<UISkillChooseItem> mOnSelected;
			public void Refresh(SkillAutoUseType skillAutoUseType, bool selected)
			{
				SkillAutoUseType = skillAutoUseType;
				SetSelected(selected);
			}

			public void SetSelected(bool selected)
			{
				GoCheckmark.SetActive(selected);
			}
			
        	private void OnBtnBackgroundTrigger(GameObject go, PointerEventData data)
			{
				mOnSelected?.Invoke(this);
			}
		}
		#endregion

		/// <summary>
		/// The pending selection. It is saved only when the confirm button is pressed, so closing
		/// any other way discards it.
		/// </summary>
		private SkillAutoUseType mCurrentAutoUseType;
		protected override void OnShown()
		{
			base.OnShown();
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var curAutoUseType = heroMeta.GetSkillAutoUseType(Data.skillID);
			mCurrentAutoUseType = curAutoUseType;
			RefreshUI();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void RefreshUI()
        {
	        mChildGroupControllerChoose.RefreshChildCount(AutoUseTypeList.Count);
        }

        private void RefreshBarFunc(int index, UISkillChooseItem item)
        {
	        var autoType = AutoUseTypeList[index];
	        // A stored mode that is not in AutoUseTypeList leaves every row unchecked.
	        var isSelect = mCurrentAutoUseType == autoType;
	        item.mOnSelected = OnSelectUnit;
	        item.Refresh(autoType, isSelect);
        }

        #region 事件响应
        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
        	var heroMeta = G.Player.GetMeta<HeroMeta>();
        	var curAutoUseType = heroMeta.GetSkillAutoUseType(Data.skillID);
        	// An unchanged choice closes the window without sending a request.
        	if (mCurrentAutoUseType == curAutoUseType)
        	{
        		CloseSelf();
        		return;
        	}

        	// On an error code the window stays open with the pending choice kept, and only
        	// success closes it.
        	var ret = UIHelper.CheckErrorCode(heroMeta.ReqSetSkillAutoUse(Data.skillID, mCurrentAutoUseType));
        	if (!ret)
        	{
        		return;
        	}
        	CloseSelf();
        }

        private void OnSelectUnit(UISkillChooseItem unit)
        {
	        // Only the local choice changes here, and RefreshUI redraws every row so exactly one
	        // checkmark matches.
	        mCurrentAutoUseType = unit.SkillAutoUseType;
	        
	        RefreshUI();
        }
        
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
        	CloseSelf();
        }
        #endregion
    }
}
