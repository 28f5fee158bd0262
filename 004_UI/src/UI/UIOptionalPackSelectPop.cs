/*
 * Lists every item of one optional-pack group in a looping vertical scroll and lets the player
 * mark at most one of them. The caller's data supplies the group config ID, the previously chosen
 * index (-1 for none) and a callback. OnShown copies that index, and clicks toggle it and redraw
 * the cells. Confirm passes the group ID and the final index, possibly -1, back through the
 * callback, while closing discards the change.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    ///<summary>
    ///可选礼包界面
    ///</summary>
    [Identifier(1390010528), UIDescribe("Assets/Res/UI/Prefab/Package/UIOptionalPackSelectPop.prefab",
    Layer = nameof(UILayer.Window),
    Label = UILabel.None)]
    public partial class UIOptionalPackSelectPop : UIBase<UIOptionalPackSelectPopData>
    {
        #region 界面自动生成代码

        ///<summary>
        /// 'Animation/RewardList/View/Content/UIPackSelectRewardUnit'
        ///</summary>
        protected GameObject mGoUIPackSelectRewardUnit;
        ///<summary>
        /// 'Animation/RewardList'
        ///</summary>
        protected LoopVerticalScrollRect mLoopVerticalScrollRectRewardList;
        ///<summary>
        /// 'Animation/btn_close'
        ///</summary>
        protected GameObject mBtnBtnClose;
        ///<summary>
        /// 'Animation/BtnConfirm'
        ///</summary>
        protected GameObject mBtnBtnConfirm;
        /// <summary>
        /// Binds the list, the cell template and the close and confirm buttons by prefab path.
        /// </summary>
        void OnAutoLoad()
        {
            mGoUIPackSelectRewardUnit = GameObject.FindByFullPath("Animation/RewardList/View/Content/UIPackSelectRewardUnit");
            mLoopVerticalScrollRectRewardList = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/RewardList");
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Animation/btn_close",OnBtnBtnCloseTrigger,out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick,GameObject,"Animation/BtnConfirm",OnBtnBtnConfirmTrigger,out mBtnBtnConfirm);
        }
        #endregion

        GameCommon.Cfg.COptionalPackCfg mOptionalPackCfg;
        /// <summary>
        /// Index of the highlighted item within the group's ItemIds, or -1 for none; it restarts
        /// from the caller's value on each show.
        /// </summary>
        int mCurSelectIndex = -1;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Registers the cell template with the scroll list; RefreshBar fills each cell the
            // list asks for.
            LoopScrollFactory.Create<UIPackSelectRewardUnit>(mLoopVerticalScrollRectRewardList, mGoUIPackSelectRewardUnit, RefreshBar);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mCurSelectIndex = Data.mSelectIndex;
            Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Reloads the group config and sets the list size to its item count before redrawing
        /// cells; showing passes refill true, while a selection change passes false.
        /// </summary>
        void Refresh(bool refill = true)
        {
            mOptionalPackCfg = GameCommon.Cfg.COptionalPack.I(Data.mGroupCfgId);
            mLoopVerticalScrollRectRewardList.totalCount = mOptionalPackCfg.ItemIds.Count;
            mLoopVerticalScrollRectRewardList.RefreshCells(refill);
        }

        void RefreshBar(UIPackSelectRewardUnit unit, int index)
        {
            // A cell requested before any config has been loaded is left as it is.
            if (mOptionalPackCfg == null)
            {
                return;
            }

            unit.OnSelectUnitClick = OnSelectUnitClick;

            // ItemIds and ItemNums are read at the same index, so the config must keep the two
            // lists equally long.
            unit.Refresh(index, mOptionalPackCfg.ItemIds[index], mOptionalPackCfg.ItemNums[index]);

            // Only the cell at mCurSelectIndex is highlighted, so at most one appears selected.
            unit.Select(index == mCurSelectIndex);
        }

        void OnSelectUnitClick(UIPackSelectRewardUnit unit)
        {
            // Clicking the selected item clears the choice: with index 2 selected, clicking 2
            // gives -1 and clicking 4 gives 4.
            if(mCurSelectIndex == unit.Index) {
                mCurSelectIndex = -1;
            } else {
                mCurSelectIndex = unit.Index;
            }
            Refresh(false);
        }
        #region 事件注册管理
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            // Removes any handlers registered with this popup as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // The callback runs before the popup closes, with -1 meaning no item is chosen.
            Data.onSelectIndex?.Invoke(Data.mGroupCfgId, mCurSelectIndex);
            CloseSelf();
        }

        #region 界面节点组件自动生成代码
        [UINodeDescribe(typeof(UIOptionalPackSelectPop), "Animation/RewardList/View/Content/UIPackSelectRewardUnit")]
        class UIPackSelectRewardUnit : UIWidget
        {
            /// <summary>
            /// Set by the popup each time the cell is bound, and called with this cell when its
            /// select node is clicked.
            /// </summary>
            public Action<UIPackSelectRewardUnit> OnSelectUnitClick;

            ///<summary>
            /// 'Root/Select/Select'
            ///</summary>
            GameObject mGoSelect;
            ///<summary>
            /// 'Root/UIItemTemplate'
            ///</summary>
            ItemUnitView mItemUnitViewUIItemTemplate;
            ///<summary>
            /// 'Root/Count'
            ///</summary>
            GARBEZOText mGARBEZOTextCount;
            ///<summary>
            /// 'Root/Select'
            ///</summary>
            GameObject mBtnSelect;
            public UIPackSelectRewardUnit()
            {
            }

            public UIPackSelectRewardUnit(GameObject go) { GameObject = go; }

            public GameObject GoSelect { get { return mGoSelect; } }
            public ItemUnitView ItemUnitViewUIItemTemplate { get { return mItemUnitViewUIItemTemplate; } }
            public GARBEZOText GARBEZOTextCount { get { return mGARBEZOTextCount; } }
            public GameObject BtnSelect { get { return mBtnSelect; } }
            void OnAutoLoad()
            {
                mGoSelect = GameObject.FindByFullPath("Root/Select/Select");
                mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("Root/UIItemTemplate");
                mGARBEZOTextCount = GameObject.GetComponent<GARBEZOText>("Root/Count");
                mBtnSelect = GameObject.FindByFullPath("Root/Select");
                // The click listener is on the whole Root/Select node, while the highlight toggled
                // by Select is its child Root/Select/Select.
                UIHelper.AddListener(EventTriggerType.PointerClick,mBtnSelect,OnBtnSelectTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Row index from the last Refresh, which the popup compares with its selected index.
            /// </summary>
            public int Index { get; private set; }
            public void Refresh(int index, int itemId, int num)
            {
                Index = index;
                mItemUnitViewUIItemTemplate.Refresh(itemId, num, 0);

                var itemCfg = UIHelper.GetItemCfgByID(itemId);
                // Shows the localized item name followed by the count, e.g. a count of 5 gives the
                // name followed by " x5".
                mGARBEZOTextCount.text = string.Format("{0} x{1}", GARBEZO.Localization.LocalizationMgr.Get(itemCfg.Name), num);
            }

            public void Select(bool isSelect)
            {
                mGoSelect.SetActive(isSelect);
            }

            void OnBtnSelectTrigger(GameObject arg0, PointerEventData arg1)
            {
                OnSelectUnitClick?.Invoke(this);
            }
        }
        #endregion
    }
}
