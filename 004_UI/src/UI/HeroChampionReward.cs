/*
 * Window that previews the reward of the chosen chance option in a hero champion road activity and
 * lets the player claim it. On show it takes the activity id from its data and builds the view
 * from the activity's champion road data. The view shows the option's description text and its
 * preview items in a recycling scroll list. The window redraws whenever a road-info update event
 * arrives for the same activity. It closes itself once the activity no longer has a chance content
 * id. The use button sends the claim request, and errors pop a tip.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using alteria;

namespace UI
{
    // Template for UIDescribeAttribute "Assets/Res/UI/Prefab/Activity/HeroChampionReward.prefab"
    [UIDescribe("Assets/Res/UI/Prefab/Activity/HeroChampionReward.prefab", "Window", UILabel.None)]
    [Identifier(-149914275)]
    public class HeroChampionReward : UIBase<UIActivityData>
    {
        protected GameObject mGoTemplate;
        protected LoopScrollRect mLoopScrollRectScroll;
        protected GARBEZOText mGARBEZOTextTxtCount;
        protected GameObject mBtnBtnUse;
        protected GameObject mBtnBtnClose;

        /// <summary>
        /// Preview items backing the scroll list, rebuilt on each RefreshView.
        /// </summary>
        List<EndowItemData> mEndowItemDatas = new();

        private long mActivityId;

        #region Life Cycle

        protected override void OnLoad()
        {
            OnAutoLoad();

            LoopScrollFactory.Create<ItemTemplate>(mLoopScrollRectScroll, mGoTemplate,
                BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = this.Data.ActivityId;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnActvHeroChampionRoadInfoUpdate,
                OnActvHeroChampionRoadInfoUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Updates for other activities are ignored.
        /// </summary>
        private void OnActvHeroChampionRoadInfoUpdate(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshView();
        }
        #endregion

        #region field

        private void RefreshView()
        {
            ActivityItem actvItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // A missing activity, missing road data, or a content id of zero or less means there
            // is no chance to show. In that case the window closes itself instead of drawing.
            if ((actvItem?.heroChampionRoadData?.chanceContentId ?? 0) <= 0)
            {
                CloseSelf();
                return;
            }

            var contentCfg = GameCommon.Cfg.CChampionRoadContent.I(actvItem.heroChampionRoadData.chanceContentId);
            // chanceOption is an index into Options. With 3 options, values 0 to 2 draw and 3
            // returns, which leaves the previous view unchanged.
            if ((contentCfg?.Options?.Count ?? 0) <= actvItem.heroChampionRoadData.chanceOption)
            {
                return;
            }

            var optionCfg = contentCfg.Options[actvItem.heroChampionRoadData.chanceOption];

            mGARBEZOTextTxtCount.text = optionCfg.RewardDesc;

            mEndowItemDatas.Clear();
            mEndowItemDatas.AddRange(
                GameCommon.Endow.EndowHelper.GetPreviewEndowItems(optionCfg.RewardID, true));
            // The count is set before RefreshCells so visible cells rebind through BindItemData.
            mLoopScrollRectScroll.totalCount = mEndowItemDatas.Count;
            mLoopScrollRectScroll.RefreshCells();
        }

        private void BindItemData(ItemTemplate template, int index)
        {
            if (index < 0 || index >= mEndowItemDatas.Count)
            {
                return;
            }

            template.BindData(mEndowItemDatas[index]);
        }

        private void OnBtnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            // Only failure is handled here. Any later road-info update event for this activity
            // goes through RefreshView, which redraws the window or closes it.
            var ret = G.Player.GetMeta<ActivityMeta>()
                .ReqReceiveActivityHeroChampionRoadChanceRewardReq(mActivityId);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
        }
        #endregion

        private void OnAutoLoad()
        {
            mGoTemplate =
                base.GameObject.FindByFullPath("Root/Animation/Content/RewardList/Scroll/ViewPort/Content/Template");
            mLoopScrollRectScroll =
                base.GameObject.GetComponent<LoopScrollRect>("Root/Animation/Content/RewardList/Scroll");
            mGARBEZOTextTxtCount = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_Count");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/Animation/Btns/BtnUse",
                OnBtnBtnUseTrigger, out mBtnBtnUse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/Animation/btn_close",
                OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        [UINodeDescribe(typeof(HeroChampionReward),
            "Root/Animation/Content/RewardList/Scroll/ViewPort/Content/Template")]
        class ItemTemplate : UIWidget
        {
            private GameObject mGoTab;
            private ItemUnitView mItemUnitViewUIItemTemplate;

            public ItemTemplate()
            {
            }

            public ItemTemplate(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoTab => mGoTab;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;

            #region Life Cycle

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

            #endregion

            public void BindData(EndowItemData endowItemData)
            {
                mItemUnitViewUIItemTemplate.Refresh(endowItemData);
                // The tab shows only for items whose config UseEffect is 21. An item with no
                // config counts as 0, which hides the tab.
                mGoTab.SetActive((GameCommon.Cfg.CItem.I(endowItemData.itemID)?.UseEffect ?? 0) == 21);
            }

            private void OnAutoLoad()
            {
                mGoTab = mGo.FindByFullPath("Tab");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            }
        }
    }
}
