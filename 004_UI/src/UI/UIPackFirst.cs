/*
 * Shows a first-purchase pack window with a tab strip: tab 0 lists the pack's own rewards, and
 * each later tab shows the reward of one follow-up task from CConstCfg.PackFirstTask. OnLoad wires
 * up the purchase button, the looping reward list and the tab controller. OnShown builds the tabs,
 * fills the header and picks a starting tab, and tab clicks and gift events all redraw through
 * ShowIndexInfo. That method refills mEndowItemDatas for ProvideData and sets the purchase, claim
 * and label states. Two fields are shared: mIndex remembers the selected tab so event handlers can
 * redraw it, and mTaskId holds the task of the shown tab for the claim button and the reward-event
 * filter.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using GARBEZO;

/// <summary>
/// 这是一个自动化生成的文件
/// </summary>
namespace UI {
    using GameCommon;
    [Identifier(-113119077)]
    [UIDescribe("Assets/Res/UI/Prefab/Package/UIPackFirst.prefab", "Window", UILabel.Recharge)]
    public class UIPackFirst : UIBase<UIPackCommonData> {
        protected GameObject mGoDiscount;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoLimit;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoUIBtnCommon;
        protected GameObject mGoReceived;
        protected GameObject mGoBtn;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageImg;
        protected Utils.EffectDisplay mEffectDisplayHeroSpine;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextDiscoutTxt;
        protected TabGroupController mTabGroupControllerTabCtr;
        protected ItemUnitView mItemUnitViewMainItem;
        protected LoopHorizontalScrollRect mLoopScrollReward;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextReceivedTxt;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextLimit;
        protected GameObject mBtnUIBtnCommon;
        protected GameObject mBtnReturn;
        /// <summary>
        /// Rewards shown in the scroll list, not counting the main item. Both reward builders
        /// rebuild it and ProvideData reads it by cell index, so totalCount must be reset from its
        /// Count after every rebuild.
        /// </summary>
        private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();
        [UINodeDescribe(typeof(UIPackFirst), "Root/Middle/TabCtr/LayoutTab/Btn")]
        class UIPackFirstTableSlotItem : UIWidget {
            GARBEZO.UI.GARBEZOText mGARBEZOTextNormalTxt;
            GARBEZO.UI.GARBEZOText mGARBEZOTextSelectTxt;
            public GARBEZO.UI.GARBEZOText GARBEZOTextNormalTxt => mGARBEZOTextNormalTxt;
            public GARBEZO.UI.GARBEZOText GARBEZOTextSelectTxt => mGARBEZOTextSelectTxt;

            public UIPackFirstTableSlotItem() {
            }
            
            public UIPackFirstTableSlotItem(GameObject go) {
                GameObject = go;
            }

            private void OnAutoLoad() {
                mGARBEZOTextNormalTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Normal/Txt");
                mGARBEZOTextSelectTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Select/Txt");
            }
            
            protected override void OnLoad() {
                OnAutoLoad();
            }

            /// <summary>
            /// The label shows index + 1, so tab 0 reads as 1. Both states get the same text, and
            /// the red point is keyed by gift id and task id, which is 0 for the pack tab.
            /// </summary>
            public void BindData(long giftId, int taskId, int index) {
                string txt = GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_Login_Count_Title", index + 1);
                mGARBEZOTextNormalTxt.text = txt;
                mGARBEZOTextSelectTxt.text = txt;
                RedPointComponentHelper.AddRedPoint<long, int>(mGo, Red.RedPointType.TaskPack, giftId, taskId, Red.RedPointMode.Point);
            }
        }
 
        private void OnAutoLoad() {
            mGoDiscount = GameObject.FindByFullPath("Root/Middle/Discount");
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Middle/Content/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mGoLimit = GameObject.FindByFullPath("Root/Middle/Limit");
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Btn/UIBtnPurchase");
            mGoUIBtnCommon = GameObject.FindByFullPath("Root/Btn/UIBtnCommon");
            mGoReceived = GameObject.FindByFullPath("Root/Btn/Txt");
            mGoBtn = GameObject.FindByFullPath("Root/Middle/TabCtr/LayoutTab/Btn");
            mGARBEZOImageImg = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG/Img");
            mEffectDisplayHeroSpine = GameObject.GetComponent<Utils.EffectDisplay>("Root/BG/Mask/HeroSpine");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/Title");
            mGARBEZOTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/Desc");
            mGARBEZOTextDiscoutTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Middle/Discount/Txt");
            mTabGroupControllerTabCtr = GameObject.GetComponent<TabGroupController>("Root/Middle/TabCtr");
            mItemUnitViewMainItem = GameObject.GetComponent<ItemUnitView>("Root/Middle/Content/MainItem/UIItemTemplate");
            mLoopScrollReward = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Middle/Content/Loop Horizontal Scroll Rect");
            mGARBEZOTextReceivedTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Btn/Txt");
            mGARBEZOTextLimit = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Middle/Limit/Txt");
            // The found button object is written to mBtnUIBtnCommon, a separate field from
            // mGoUIBtnCommon, although both point at the same path.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
        UIBtnPurchase mUIBtnPurchase;
        protected override void OnLoad() {
            // Must run first, because the lines below read the fields it fills.
            OnAutoLoad();
            mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            // The scroll rect calls ProvideData for each visible cell, and the cell index indexes
            // mEndowItemDatas.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward,mGoUIItemTemplate,ProvideData);
            mTabGroupControllerTabCtr.AddRefreshBarEvent<UIPackFirstTableSlotItem>(OnRefreshTab);
            mTabGroupControllerTabCtr.AddAnyButtonClickEvent(OnClickTab);
        }

        /// <summary>
        /// The window shows only while the player still has info for this gift; OnUpdatePackGift
        /// reuses the same check to close the window.
        /// </summary>
        protected override bool ShowCheck(UIPackCommonData data)
        {
            return G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByID(data.CurGiftID) != null;
        }

        private List<int> mTaskIds = new List<int>();
        protected override void OnShown()
        {
            base.OnShown();
            // Cleared before refilling so repeated shows do not append the task list twice.
            mTaskIds.Clear();
            mTaskIds.AddRange(GameCommon.Cfg.CConstCfg.Instance.PackFirstTask);
            // Adds one tab for the pack rewards ahead of the tasks. Example: 3 tasks give 4 tabs,
            // and tab 2 maps to mTaskIds[1].
            int count = mTaskIds.Count + 1;
            mTabGroupControllerTabCtr.RefreshChildCount(count);
            RefreshView();

            var giftInfo = G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByID(Data.CurGiftID);
            // Before purchase the start tab stays 0. After purchase the loop walks finishedIds,
            // setting index to i + 1 each time, and stops at the first task not yet received.
            // Example: finishedIds [11, 12] with receivedIds [11] gives index 1, then 2, then a
            // break, so it starts on tab 2. If every finished task is received, it lands on the
            // last one's tab.
            int index = 0;
            mBtnReturn.SetActive(!Data.HideCloseUI);
            if (giftInfo.purchaseNum > 0)
            {
                var taskInfo = giftInfo.extraInfo?.taskInfo;
                if (taskInfo != null)
                {
                    for (int i = 0; i < taskInfo.finishedIds.Count; i++)
                    {
                        int taskId = taskInfo.finishedIds[i];
                        index = i + 1;
                        if (taskInfo.receivedIds.Contains(taskId) == false)
                        {
                            break;
                        }
                    }
                }
            }
            mTabGroupControllerTabCtr.SwitchTab(index, true);
        }

        protected override void OnHidden() {
            base.OnHidden();
        }

        protected override void RegisterEvent() {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnReceiveTaskGiftReward, OnReceiveTaskGiftReward, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.UpdatePackGift, OnUpdatePackGift, this);
        }

        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner, which covers all three
            // registered in RegisterEvent.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshTab(int index, UIPackFirstTableSlotItem unit)
        {
            int taskId = GetTaskId(index);
            unit.BindData(Data.CurGiftID, taskId, index);
        }
        
        /// <summary>
        /// Redraws the current tab so the purchase button gives way to the purchased state.
        /// </summary>
        private void OnBuyGiftSuccess(long giftId, int giftCfgId) {
            if (Data.CurGiftID == giftId) {
                ShowIndexInfo(mIndex);
            }
        }
        
        private void OnReceiveTaskGiftReward(long giftId, int taskId) {
            // Only a claim for the task on the shown tab triggers a redraw; on the pack tab
            // mTaskId is 0.
            if (Data.CurGiftID == giftId && mTaskId == taskId)
            {
                ShowIndexInfo(mIndex);
            }
        }

        private void OnUpdatePackGift(long packID)
        {
            // A packID of 0 is treated as an update for any gift.
            if (packID == 0 || Data.CurGiftID == packID) {
                // If the gift is gone, the window closes and asks the recharge tab to refresh
                // instead of redrawing.
                if (ShowCheck(Data) == false) {
                    CloseSelf();
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRechargeTab);
                    return;
                }
                ShowIndexInfo(mIndex);
            }
        }

        private int mIndex = 0;
        private void OnClickTab(int tabIndex) {
            mIndex = tabIndex;
            ShowIndexInfo(tabIndex);
        }

        private void ShowIndexInfo(int tabIndex) {
            // Reset here because only ShowTaskRewardInfo sets it. It stays 0 on the pack tab,
            // which later picks the received text and makes the claim click a no-op.
            mTaskId = 0;
            if (tabIndex == 0) {
                ShowPackRewardInfo();
            } else {
                ShowTaskRewardInfo(tabIndex);
            }
            mGoUIBtnCommon.SetActive(false);
            mGoReceived.SetActive(false);
            //非购买
            if (G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(Data.CurGiftID,null) == 0) {
                mGoLimit.SetActive(true);
                mUIBtnPurchase.Show(Data.CurGiftID);
                return;
            }
            mGoLimit.SetActive(false);
            mGoReceived.SetActive(true);
            mUIBtnPurchase.Hide();

            //购买
            if (mTaskId == 0){
                mGARBEZOTextReceivedTxt.text = "Text_Pack_First_Award_Received";
            }else {
                if (G.Player.GetMeta<GiftMeta>().GetPayTaskReceived(Data.CurGiftID, mTaskId)==false) {
                    bool finished = G.Player.GetMeta<GiftMeta>().GetPayTaskFinished(Data.CurGiftID, mTaskId);
                    mGoUIBtnCommon.SetActive(finished);
                    if (finished == false)
                    {
                        mGARBEZOTextReceivedTxt.text = GARBEZO.Localization.LocalizationMgr.Format(
                            "Text_Pack_First_Not_Available", tabIndex + 1);
                    }
                    else
                    {
                        mGoReceived.SetActive(false);
                    }
                   
                }else {
                    mGARBEZOTextReceivedTxt.text = "Text_Pack_First_Award_Received";
                }
            }
        }
        
        private void RefreshView() {
            if (G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(Data.CurGiftID)==null) {
                CloseSelf();
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRechargeTab);
                return;
            }
            // Fills title, description, discount and limit from the pack config, passing null for
            // slots this window does not have.
            UIHelper.SetPackBasicInfo(Data.CurCfgID, 0, mGARBEZOTextTitle, mGARBEZOTextDesc, null, null, mGoDiscount, null, null, mGARBEZOTextLimit);
            var cfg = GameCommon.Cfg.CPack.I(Data.CurCfgID);
            if (cfg != null)
            {
                // The hero spine changes only when a CPack entry exists; otherwise the previous
                // key stays.
                mEffectDisplayHeroSpine.DisplayKey = cfg.UseSpine;
            }
        }
        
        /// <summary>
        /// Splits the pack's rewards into a first item for the main slot and the rest for the list.
        /// The main slot is hidden when there is no first item.
        /// </summary>
        private void ShowPackRewardInfo()
        {
            mEndowItemDatas.Clear();
            UIHelper.GetPackFirstAndEndowItems(Data.CurCfgID, out var first, out var endows);
            mEndowItemDatas.AddRange(endows);
            mItemUnitViewMainItem.gameObject.SetActive(first != null);
            if(first!=null)
                mItemUnitViewMainItem.Refresh(first);
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            // Rebinds the visible cells after totalCount changes, so cells do not keep data from
            // the previous tab.
            mLoopScrollReward.RefreshCells();
        }

        /// <summary>
        /// Maps a tab to its task id, returning 0 for tab 0 or an out-of-range tab. Example: with
        /// mTaskIds [11, 12], tab 1 gives 11, tab 2 gives 12 and tab 3 gives 0.
        /// </summary>
        private int GetTaskId(int tabIndex)
        {
            if (tabIndex == 0)
            {
                return 0;
            }
            int index = tabIndex - 1;
            if (index < 0 || index >= mTaskIds.Count)
            {
                return 0;
            }
            return mTaskIds[index];
        }

        private int mTaskId = 0;
        private void ShowTaskRewardInfo(int tabIndex)
        {
            mTaskId = GetTaskId(tabIndex);
            mEndowItemDatas.Clear();
            // The first preview reward fills the main item and the rest go to the list. Example: 3
            // rewards put [0] in the main slot and give a list count of 2.
            var endows = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(GameCommon.Cfg.CFunctionUnlockTask.I(mTaskId).Reward);
            if(endows.Count > 0)
                mItemUnitViewMainItem.Refresh(endows[0]);
            for (int i = 1; i < endows.Count; i++)
            {
                mEndowItemDatas.Add(endows[i]);
            }
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            mLoopScrollReward.RefreshCells();
        }

        private void ProvideData(UIItemTemplate model,int index)
        {
            // index ranges from 0 to totalCount - 1, the Count set by the last rebuild.
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            // There is no task to claim on the pack tab.
            if (mTaskId == 0) return;
            // Any error code pops a tip. On success, the redraw arrives through the
            // OnReceiveTaskGiftReward event, not here.
            var ret = G.Player.GetMeta<GiftMeta>().ReqReceiveTaskGiftReward(Data.CurGiftID, mTaskId);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
                UIHelper.PopErrCodeTips(ret);
        }

        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            // When HideCloseUI is set, OnShown hides this button and the click is ignored as well.
            if (Data.HideCloseUI)
                return;
            CloseSelf();
        }

    }
}
