/*
 * Window that lists world-trend stages in a recycled vertical scroll list. OnLoad connects the
 * list to UIWorldTrendSlotItem rows, with ProviderData as the function that binds each cell.
 * Refresh runs when the window is shown and whenever the stage-progress event fires. It reloads
 * the stage records and the level cap from WorldTrendMeta, appends one blank record as the last
 * row, sets the list count and redraws the cells. Refresh also shows the news button only when
 * daily news is unlocked. The nested UIWorldTrendFunctionItem draws one unlock icon inside a row
 * and shows a bubble tip when that icon is clicked.
 */
using System.Collections.Generic;
using System.Linq;
using Red;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using GameCommon.Cfg;
using GameEvent;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using ButtonGridData = System.ValueTuple<string, string, string, int>;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [GameCommon.Identifier(-712620765)]
    [UIDescribe("Assets/Res/UI/Prefab/WorldTrend/UIWorldTrend.prefab", "Window", UILabel.TopInfo)]
    public partial class UIWorldTrend : UIBase
    {
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectStageList;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnNews;
        /// <summary>
        /// Filled by Refresh, then read by index in ProviderData; its last entry is always the
        /// blank placeholder.
        /// </summary>
        private List<WorldTrendStageItem> mStageItems = new();
        private int mPlayerLvLimit;

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Root/Animation/StageList/ViewPort/Item");
            mLoopVerticalScrollRectStageList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/StageList");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnInfo", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnNews", OnBtnBtnNewsTrigger, out mBtnBtnNews);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // The scroll list calls ProviderData with a row and its index each time a cell needs
            // data.
            LoopScrollFactory.Create<UIWorldTrendSlotItem>(mLoopVerticalScrollRectStageList, mGoItem, ProviderData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, so the single unregister call below removes
            // it.
            EventMgr.I.RegisterEvent(TEventType.OnWorldTrendStageProgressChanged, Refresh, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void Refresh()
        {
            // Emptied first; the meta call then fills this same list by reference.
            mStageItems.Clear();
            mPlayerLvLimit = G.Player.GetMeta<WorldTrendMeta>().PlayerLvLimit;
            G.Player.GetMeta<WorldTrendMeta>().GetWorldTrendStageItems(ref mStageItems);
            // The slot row draws a record with stageID 0 as the unknown placeholder row.
            mStageItems.Add(new WorldTrendStageItem());
            // The count includes the placeholder. For example, 3 stages give a count of 4, and
            // index 3 becomes the row with the bottom line end.
            mLoopVerticalScrollRectStageList.totalCount = mStageItems.Count();
            mLoopVerticalScrollRectStageList.RefreshCells();
            mBtnBtnNews.SetActive(G.Player.GetMeta<DailyNewsMeta>().CheckUnlockDailyNews());
            // Adding the red point on every refresh keeps the button's red point registered.
            mBtnBtnNews.AddRedPoint(RedPointType.DailyNews);
        }

        private void ProviderData(UIWorldTrendSlotItem item, int index)
        {
            // Ignores indexes outside the loaded list.
            if (index >= mStageItems.Count || index < 0)
            {
                return;
            }
            // The total count is passed so the row can tell whether it is the first or the last.
            item.BindData(mStageItems[index], index, mStageItems.Count, mPlayerLvLimit);
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(8001);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnNewsTrigger(GameObject go, PointerEventData data)
        {
            G.Player.GetMeta<DailyNewsMeta>().ShowUI();
        }
        [UINodeDescribe(typeof(UIWorldTrend), "Root/Animation/StageList/ViewPort/Item/Right/FunctionUnlock/FunctionItem")]
        private class UIWorldTrendFunctionItem : UIWidget
        {
            private GameObject mGoTitle;
            private Image mImageImg;
            private GARBEZOText mGARBEZOTextLevel;
            /// <summary>
            /// Item1 is the tip title, Item2 the icon display key, Item3 a format key that takes
            /// the stage name, and Item4 the required player level.
            /// </summary>
            private ButtonGridData mData;
            private int mStageId;
        
            public UIWorldTrendFunctionItem()
            {
            }
        
            public UIWorldTrendFunctionItem(GameObject go)
            {
                GameObject = go;
            }
        
            public GameObject GoTitle { get { return mGoTitle; } }
            public Image ImageImg { get { return mImageImg; } }
            public GARBEZOText GARBEZOTextLevel { get { return mGARBEZOTextLevel; } }

            private void OnAutoLoad()
            {
                mGoTitle = mGo.FindByFullPath("title");
                mImageImg = mGo.GetComponent<Image>("Img");
                mGARBEZOTextLevel = mGo.GetComponent<GARBEZOText>("title/txt");
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnFunctionItemTrigger);
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int stageId, ButtonGridData data)
            {
                mStageId = stageId;
                mData = data;
                // The level title appears only when a level above 0 is set. The text is still
                // formatted when the title is hidden.
                mGoTitle.SetActive(data.Item4 > 0);
                mGARBEZOTextLevel.text = LocalizationMgr.Format("Text_Player_Lv", data.Item4);
                UIHelper.SetImageWithDisplayKey(mImageImg, data.Item2);   
            }

            private void OnBtnFunctionItemTrigger(GameObject go, PointerEventData data)
            {
                var uip = mGo.transform as RectTransform;
                var stageName = CWorldTrend.I(mStageId).StageName;
                // The stage name is localized first, then inserted into the Item3 format.
                var text = LocalizationMgr.Format(mData.Item3, LocalizationMgr.Get(stageName));
                // The bubble tip is anchored to this icon's RectTransform, with its arrow on the
                // right.
                UIHelper.ShowUIBubbleTip(mData.Item1, text, ArrowDir.Right, uip);
            }
        }
    }
}
