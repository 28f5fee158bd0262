/*
 * Lets the player pick one of six compass entries and spend one lottery item to start a voyage
 * draw. The item id comes from the voyage config for the activity's content. OnShown shows the
 * owned count in the item view, greys the donate button at zero and refreshes the list, and
 * OnResChanged repeats the count step whenever that item changes. Rows report clicks through
 * onToggle, and OnClickUnit keeps one selected index, or none, before redrawing the rows. The
 * donate button sends the selection as a one-based number to the activity meta and closes the
 * window on success.
 */
using GameCommon.Cfg;
using alteria;
using GameCommon;
using Logic;
using UnityEngine;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    /// <summary>
    /// 转盘活动罗盘
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/ActvVoyage/UIActvCompass.prefab", "Window", (UILabel)0)]
    [Identifier(-1979904369)]
    public class UIActvCompass : UIBase<UIActivityData>
    {
        //unit
        [UINodeDescribe(typeof(UIActvCompass), "Root/Animation/Content/ItemList/ScrollRect/Viewport/Content/UIItemSelectUnit")]
        private class UIItemSelectUnit : UIWidget
        {
            /// <summary>
            /// Set by the owner each time the row is bound; the toggle handler passes this row back
            /// to it.
            /// </summary>
            public System.Action<UIItemSelectUnit> onToggle;
            public int Index { get; set; }

            public UIItemSelectUnit()
            {
            }

            public UIItemSelectUnit(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(int index)
            {
                Index = index;
                // Rows show one-based numbers: index 0 reads as entry 1 and index 5 as entry 6.
                mGARBEZOTextTxtName.text = LocalizationMgr.Format("Text_ActvVoyage_Compass_Popup_tips", index + 1);
            }

            public void Select(bool select)
            {
                mGoIconCheck.SetActive(select);
                mGoBgSelect.SetActive(select);
            }

            private void OnBtnToggleTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                onToggle?.Invoke(this);
            }

            #region 自动生成

            private GameObject mGoIconCheck;

            private GameObject mGoBgSelect;

            private GARBEZOText mGARBEZOTextTxtName;

            private GameObject mBtnToggle;

            public GameObject GoIconCheck => mGoIconCheck;

            public GameObject GoBgSelect => mGoBgSelect;

            public GARBEZOText GARBEZOTextTxtName => mGARBEZOTextTxtName;

            public GameObject BtnToggle => mBtnToggle;

            private void OnAutoLoad()
            {
                mGoIconCheck = GARBEZO.GameObjectExtensions.FindByFullPath(mGo,"Toggle/Background/Icon_Check");
                mGoBgSelect = GARBEZO.GameObjectExtensions.FindByFullPath(mGo,"bg_select");
                mGARBEZOTextTxtName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo,"TxtName");
                mBtnToggle = GARBEZO.GameObjectExtensions.FindByFullPath(mGo,"Toggle");
                UIHelper.AddListener((GARBEZO.EventTriggerType)2, mBtnToggle, new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnToggleTrigger), false);
            }

            #endregion

        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Single item view that ShowItemNum fills and shows; OnHidden hides it again.
            mUIItemTemplate = (UIItemTemplate)WidgetContainer.AddSingle<UIItemTemplate>(mGoUIItemTemplate);
            LoopScrollFactory.Create<UIItemSelectUnit>(mLoopVerticalScrollRectScrollRect, mGoUIItemSelectUnit, OnRefreshItemUnit, null);
            // The row count is fixed at six and set once here, not read from config.
            mLoopVerticalScrollRectScrollRect.totalCount = 6;
        }


        #region 逻辑数据成员
        UIItemTemplate mUIItemTemplate;
        /// <summary>
        /// Zero-based selected row, or -1 when none is selected. OnShown does not reset it, so a
        /// choice survives hiding and reshowing.
        /// </summary>
        private int mSelectIndex=-1;
        long mActivityId;
        int mActivityCfgId;
        int mContentID;
        #endregion
        #region 逻辑方法
        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = Logic.G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);

            // With no voyage config, or an item id of zero or below, OnShown stops before the item
            // view and the list are refreshed.
            int rewardItemID = GameCommon.Cfg.CActvVoyage.I(mContentID)?.LotteryItemID2 ?? 0;
            if (rewardItemID <= 0)
            {
                return;
            }

            ShowItemNum(rewardItemID);
            RefreshList(true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIItemTemplate.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);

        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        /// <summary>
        /// Each bind resets the label, the selection look taken from mSelectIndex, and the
        /// callback, because cells are reused for other indexes.
        /// </summary>
        private void OnRefreshItemUnit(UIItemSelectUnit unit, int index)
        {
            unit.Refresh(index);
            unit.Select(mSelectIndex == index);

            unit.onToggle = OnClickUnit;

        }

        private void ShowItemNum(int itemCfgId)
        {
            // Only the White quality count is read, and the same count greys the donate button
            // when it is zero or below.
            long dValue = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(itemCfgId, ItemQualityType.White);
            mUIItemTemplate.ItemUnitView.Refresh(itemCfgId, dValue, 0);
            // Show is called only while the view is inactive, so repeated resource events do not
            // call it again.
            if (!mUIItemTemplate.IsActive)
            {
                mUIItemTemplate.Show();
            }

            UIHelper.SetGray(mBtnBtnDonate, dValue <= 0);
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            // Resource changes for other ids are ignored; the config is looked up again here
            // because the item id is not kept in a field.
            if ((GameCommon.Cfg.CActvVoyage.I(mContentID)?.LotteryItemID2 ?? 0) == resID)
            {
                ShowItemNum(resID);
            }
        }

        /// <summary>
        /// Clicking the selected row clears the selection and clicking another row moves it, so at
        /// most one row is selected. Example: with row 2 selected, clicking row 2 gives -1 and
        /// clicking row 4 gives 4.
        /// </summary>
        private void OnClickUnit(UIItemSelectUnit unit)
        {
            if (mSelectIndex == unit.Index)
            {
                mSelectIndex = -1;
            }
            else
            {
                mSelectIndex = unit.Index;
            }
            RefreshList(false);

        }

        private void RefreshList(bool refill)
        {
            mLoopVerticalScrollRectScrollRect.RefreshCells(refill);
          
        }
        private void OnBtnReturnBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnDonateTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            int rewardItemID = GameCommon.Cfg.CActvVoyage.I(mContentID)?.LotteryItemID2 ?? 0;
            if (rewardItemID <= 0)
            {
                return;
            }

            // The owned count is checked again at click time, using the same White quality as the
            // display.
            if (Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(rewardItemID, ItemQualityType.White) <= 0)
            {
                //没次数
                UIHelper.PopTips("Text_System_Item_lack");
                return;
            }

            // mSelectIndex + 1 turns the zero-based row into the request value: row 2 sends 3, and
            // no selection (-1) sends 0. The window closes only when the request returns success.
            var code = Logic.G.Player.GetMeta<ActivityMeta>().ReqStartActivityVoyage(mActivityId, 1, rewardItemID, mSelectIndex+1,true);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
            CloseSelf();

        }

        

        #region 自动生成

        protected GameObject mGoUIItemTemplate;

        protected GameObject mGoUIItemSelectUnit;

        protected GARBEZOText mGARBEZOTextTxtTitle;

        protected GARBEZOText mGARBEZOTextName;

        protected GARBEZOText mGARBEZOTextDesc;

        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;

        protected GARBEZOText mGARBEZOTextTxt;

        protected GameObject mBtnReturnBtn;

        protected GameObject mBtnBtnDonate;

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject,"Root/Animation/Item/UIItemTemplate");
            mGoUIItemSelectUnit = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject,"Root/Animation/Content/ItemList/ScrollRect/Viewport/Content/UIItemSelectUnit");
            mGARBEZOTextTxtTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Root/Animation/BG/TxtTitle");
            mGARBEZOTextName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Root/Animation/Item/Name");
            mGARBEZOTextDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Root/Animation/Item/Desc");
            mLoopVerticalScrollRectScrollRect = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(GameObject,"Root/Animation/Content/ItemList/ScrollRect");
            mGARBEZOTextTxt = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Root/Animation/BtnDonate/Txt");
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, GameObject, "Root/Animation/ReturnBtn",new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnReturnBtnTrigger), out mBtnReturnBtn);
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, GameObject, "Root/Animation/BtnDonate",new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnBtnDonateTrigger), out mBtnBtnDonate);
        }

        #endregion
    }
}
