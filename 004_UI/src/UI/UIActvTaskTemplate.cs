/*
 * Shows an activity window with a header, gift and property buttons, a daily gift, a privilege
 * badge and a scrolling list of sub-activity tasks. OnLoad resolves child objects by hierarchy
 * path, wraps the header widgets and ties the looping scroll list to BindTaskUnitData. OnShown
 * copies the activity ids from Data and calls RefreshView. Each OnRefreshSubActivityUI event for
 * the same activity id calls RefreshView again, which redraws the whole header and rebuilds the
 * sorted mSubActivityDatas that the list cells bind from.
 */
using System.Collections.Generic;
using GameEvent;
using Logic;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;
using GARBEZO;


/************************************
 * 脚本由程序生成小程序自动生成，不要手动修改；
 * 业务逻辑可以增加新脚本，然后继承自动生成的类；
 ***********************************/
namespace UI
{
    [GameCommon.Identifier(130459074)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvTaskTemplate.prefab", nameof(UILayer.Window), UILabel.None)]
    public class UIActvTaskTemplate : UIBase<UIActivityData>
    {
        #region  自动生成

        /// <summary>
        /// These are set only in OnAutoLoad from fixed paths under Root, so any change to the
        /// prefab hierarchy has to be mirrored in those path strings.
        /// </summary>
        protected GameObject mGoActvTaskTemplate;
        protected GameObject mGoRole;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoUIPrivilege;
        protected GameObject mGoDailyGift;
        
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTime;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected EmojiText mEmojiTextTxtDesc;
        
        protected GameObject mBtnInfo;
        /// <summary>
        /// OnAutoLoad runs first because AddSingle and the scroll factory read the mGo fields it
        /// fills.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift =
                (UIBtnGift) WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty =
                (UIBtnProperty) WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mUIPrivilege =
                (UIPrivilege) WidgetContainer.AddSingle<UIPrivilege>(mGoUIPrivilege);
            
            // The scroll list clones mGoActvTaskTemplate as its cell and calls BindTaskUnitData
            // with each cell and its row index.
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoActvTaskTemplate,BindTaskUnitData , WidgetContainer);
            
            mDailyGift =
                (DailyGift) WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        private void OnAutoLoad()
        {
            mGoActvTaskTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/List/View/ActvTaskTemplate");
            mGoRole = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Role");
            mGoTime = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/Time");
            mGoUIBtnGift = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnProperty");
            mGoUIPrivilege = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIPrivilege");
            mGoDailyGift = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/DailyGift");
            mGARBEZOTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Top/txt_title");
            mGARBEZOTextTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Top/Time/txt");
            mLoopVerticalScrollRectList = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(GameObject, "Root/Animation/Page/List");
            mGARBEZOImageBG = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(GameObject, "Root/BG");
            mEffectDisplayRole = GARBEZO.GameObjectExtensions.GetComponent<Utils.EffectDisplay>(GameObject, "Root/Role");
            mEmojiTextTxtDesc = GARBEZO.GameObjectExtensions.GetComponent<EmojiText>(GameObject, "Root/Animation/Top/txt_desc");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
        }

        #endregion

        #region 模板方法

        UIBtnGift mUIBtnGift;
        UIBtnProperty mUIBtnProperty;
        UIPrivilege mUIPrivilege;

        /// <summary>
        /// Copied from Data on each show; the event filter and RefreshView use the runtime id, and
        /// the info button uses the config id.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Kept between refreshes and cleared at the start of each rebuild; row N of the scroll
        /// list binds to element N after sorting.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
        
        private DailyGift mDailyGift;

        /// <summary>
        /// Unlike a union-gated view, no data request is sent here; the list is built only from
        /// data ActivityMeta already holds.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            mActivityId    = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            RefreshView();
        }

        /// <summary>
        /// Stops the countdown on the time text; the privilege badge and daily gift are not touched
        /// here.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            UIHelper.StopTiming(mGARBEZOTextTime);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // Registered with this window as owner, which is how UnregisterEvent later finds and
            // removes it.
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// Only events for the shown activity pass; subActivityId is not used, so any change
        /// rebuilds the header and the full list.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            
            RefreshView();
        }

        /// <summary>
        /// Every refresh repeats the header setup as well as the list, so header widgets pick up
        /// changes on each matching event, not just on show.
        /// </summary>
        private void RefreshView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            mUIPrivilege.Hide();
            mDailyGift.Show(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Right);

            UIHelper.SetActivityBaseInfo(mActivityId,
                mGARBEZOTextTitle,
                mEmojiTextTxtDesc,
                mGARBEZOTextTime,
                mGARBEZOImageBG,
                mBtnInfo,
                null,
                mGoTime,
                null,
                mEffectDisplayRole);
            
            mSubActivityDatas.Clear();
            
            var cfg = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityCfg(mActivityId);
            // The badge is hidden above, and only a positive Privilege reaches Refresh; with
            // Privilege 0 the badge stays hidden after this pass, and with Privilege 2 Refresh
            // receives 2.
            if (cfg.Privilege > 0)
            {
                mUIPrivilege.Refresh(cfg.Privilege);
            }
            
            // The list was cleared above, so this call supplies the only rows for this pass.
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            mSubActivityDatas.Sort(UIHelper.CompareSubActivityData);
            // totalCount is set from the sorted list before RefreshCells, so the scroll list
            // requests exactly that many rows.
            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectList.RefreshCells();
        }

        private void OnBtnInfoTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        
        /// <summary>
        /// A row index outside the current list leaves the cell unbound instead of reading past the
        /// end.
        /// </summary>
        private void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }

            unit.BindData(mSubActivityDatas[index]);
        }
        #endregion
    }
}
