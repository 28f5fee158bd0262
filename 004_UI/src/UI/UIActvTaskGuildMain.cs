/*
 * Builds an activity window whose task list only appears once the player belongs to a union.
 * OnLoad resolves child objects by hierarchy path and wraps the gift, property, privilege and
 * daily-gift widgets. It also hooks the looping scroll list to BindTaskUnitData. OnShown reads the
 * activity from Data, fills the header, asks ActivityMeta for union task data and draws the list
 * at once from data already held. Each OnRefreshSubActivityUI event for the same activity id
 * redraws it, and the list's cells read from mSubActivityDatas, which RefreshView refills and
 * sorts.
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
 * 脚本由程序生成脚本自动生成，不要手动修改；
 * 业务逻辑可以增加新脚本，然后继承自动生成的类；
 ***********************************/
namespace UI
{
    [GameCommon.Identifier(358429775)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvTaskGuildMain.prefab", nameof(UILayer.Window), UILabel.None)]
    public class UIActvTaskGuildMain : UIBase<UIActivityData>
    {
        #region  自动生成

        /// <summary>
        /// Each of these is filled only in OnAutoLoad from a fixed path under Root, so moving or
        /// renaming a node in the prefab means changing the matching path string there.
        /// </summary>
        protected GameObject mGoRole;
        protected GameObject mGoTime;
        protected GameObject mGoBtnInfo;
        protected GameObject mGoUIPrivilege;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoPage;
        protected GameObject mGoJoinAllicenBtn;
        protected GameObject mGoActvTaskTemplate;
        
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected EmojiText mEmojiTextTxtDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
        
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnJoinAllicenBtn;
        /// <summary>
        /// OnAutoLoad must run first, because the AddSingle calls and the scroll factory below read
        /// the mGo fields it fills.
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
            // with the cell and its row index whenever a row needs content.
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoActvTaskTemplate,BindTaskUnitData , WidgetContainer);
            
            mDailyGift =
                (DailyGift) WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        private void OnAutoLoad()
        {
            mGoRole = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Role");
            mGoTime = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/Time");
            mGoBtnInfo = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/btn_info");
            mGoUIPrivilege = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIPrivilege");
            mGoUIBtnGift = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/DailyGift");
            mGoPage = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page");
            mGoJoinAllicenBtn = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/JoinAllicenBtn");
            mGoActvTaskTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/List/View/ActvTaskTemplate");
            mGARBEZOImageBG = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(GameObject, "Root/BG");
            mEffectDisplayRole = GARBEZO.GameObjectExtensions.GetComponent<Utils.EffectDisplay>(GameObject, "Root/Role");
            mGARBEZOTextTxtTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Top/txt_title");
            mEmojiTextTxtDesc = GARBEZO.GameObjectExtensions.GetComponent<EmojiText>(GameObject, "Root/Animation/Top/txt_desc");
            mGARBEZOTextTxt = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Top/Time/txt");
            mLoopVerticalScrollRectList = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(GameObject, "Root/Animation/Page/List");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/JoinAllicenBtn", OnBtnJoinAllicenBtnTrigger, out mBtnJoinAllicenBtn);
        }

        #endregion

        #region 模板方法

        /// <summary>
        /// Widget wrappers are created once in OnLoad and then reused on every show and hide.
        /// </summary>
        UIBtnGift mUIBtnGift;
        UIBtnProperty mUIBtnProperty;
        UIPrivilege mUIPrivilege;

        /// <summary>
        /// Set from Data on each show; the event filter, the union task request and RefreshView all
        /// key on this id.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Reused between refreshes rather than reallocated; row index N of the scroll list binds
        /// to element N after sorting.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
        
        private DailyGift mDailyGift;

        /// <summary>
        /// The activity ids must be copied from Data before any widget call below, since every call
        /// takes mActivityId and the info button uses mActivityCfgId.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            mActivityId    = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            
            mUIBtnGift.ShowGift(mActivityId);
            mUIPrivilege.Hide();
            mDailyGift.Show(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Right);

            UIHelper.SetActivityBaseInfo(mActivityId,
                mGARBEZOTextTxtTitle,
                mEmojiTextTxtDesc,
                mGARBEZOTextTxt,
                mGARBEZOImageBG,
                mGoBtnInfo,
                null,
                mGoTime,
                null,
                mEffectDisplayRole);
            
            
            //设置特权
            mUIPrivilege.RefreshByActivityId(mActivityId);

            // The request goes out before the first RefreshView, so the first draw may use older
            // data until a matching refresh event redraws the list.
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqGetUnionTaskReq(mActivityId);
            
            RefreshView();
        }

        /// <summary>
        /// Stops the countdown running on the time text so it does not keep ticking while the
        /// window is hidden.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            UIHelper.StopTiming(mGARBEZOTextTxt);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // The handler is registered with this window as owner, and UnregisterEvent removes
            // registrations by that same owner.
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The scroll list can ask for a row the data list does not have, for instance after
        /// RefreshView clears the list for a player with no union; such a cell is left as it was.
        /// </summary>
        private void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }
            
            unit.BindData(mSubActivityDatas[index]);
        }
        
        /// <summary>
        /// Events for other activities are ignored; subActivityId is not inspected, so any change
        /// in this activity rebuilds the whole list.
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
        /// The list is cleared before the union check, so with no union the data is empty, and the
        /// join button shows in place of the page.
        /// </summary>
        private void RefreshView()
        {
            mSubActivityDatas.Clear();

            var haveUnion = Logic.G.Player.GetMeta<Logic.UnionMeta>().HaveUnion;
            mGoJoinAllicenBtn.SetActive(!haveUnion);
            mGoPage.SetActive(haveUnion);
            
            if (!haveUnion)
            {
                return;
            }
            
            // Fills mSubActivityDatas for this activity; the list was just cleared, so stale rows
            // from an earlier refresh do not survive.
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            mSubActivityDatas.Sort(UIHelper.CompareSubActivityData);
            // totalCount has to be set from the sorted list before RefreshCells, so the scroll
            // list asks for exactly that many rows.
            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectList.RefreshCells();
        }

        private void OnBtnBtnInfoTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Opens the rule text by config id, not by the runtime activity id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        
        private void OnBtnJoinAllicenBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
           // Sends a player with no union to the alliance list; this button is visible only when
           // HaveUnion is false.
           WndMgr.Show<UIAllianceList>();
        }
        #endregion
    }
}
