/*
 * Displays a purchasable pack made of fixed rewards plus optional groups, where the player picks
 * one item per group, and feeds those picks to the purchase button. Show(packId) resolves the
 * pack's config ID, clears earlier picks and redraws. Each group slot is a UISelectUnit whose
 * click opens UIOptionalPackSelectPop, and that popup's callback writes the pick back into
 * mSelectedPack before the slots are redrawn. mSelectedPack maps a group config ID to the chosen
 * index inside that group's item and count lists.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using GameCommon.Cfg;

namespace UI
{
    ///<summary>
    ///可选礼包窗口
    ///</summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Package/UIOptionalPack.prefab")]
    public partial class UIOptionalPack : UIWidget
    {
        #region 界面自动生成代码

        ///<summary>
        /// 'Bg/OptionalList/Viewport/Content/UISelectUnit'
        ///</summary>
        protected GameObject mGoUISelectUnit;
        ///<summary>
        /// 'Bg/Discount'
        ///</summary>
        protected GameObject mGoDiscount;
        ///<summary>
        /// 'Bg/Btn/UIBtnPurchase'
        ///</summary>
        protected GameObject mGoUIBtnPurchase;
        ///<summary>
        /// 'Bg/Title/Txt/Name'
        ///</summary>
        protected GARBEZOText mGARBEZOTextName;
        ///<summary>
        /// 'Bg/OptionalList/Viewport/Content'
        ///</summary>
        protected ChildGroupController mChildGroupControllerSelect;
        ///<summary>
        /// 'Bg/FixedList/Viewport/Content'
        ///</summary>
        protected ChildGroupController mChildGroupControllerFixed;
        ///<summary>
        /// 'Bg/Discount/Discount'
        ///</summary>
        protected GARBEZOText mGARBEZOTextDiscount;
        ///<summary>
        /// 'Bg/Btn/Time'
        ///</summary>
        protected GARBEZOText mGARBEZOTextTime;
        /// <summary>
        /// Binds prefab nodes by fixed paths relative to this widget's root.
        /// </summary>
        void OnAutoLoad()
        {
            mGoUISelectUnit = GameObject.FindByFullPath("Bg/OptionalList/Viewport/Content/UISelectUnit");
            mGoDiscount = GameObject.FindByFullPath("Bg/Discount");
            mGoUIBtnPurchase = GameObject.FindByFullPath("Bg/Btn/UIBtnPurchase");
            mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Bg/Title/Txt/Name");
            mChildGroupControllerSelect = GameObject.GetComponent<ChildGroupController>("Bg/OptionalList/Viewport/Content");
            mChildGroupControllerFixed = GameObject.GetComponent<ChildGroupController>("Bg/FixedList/Viewport/Content");
            mGARBEZOTextDiscount = GameObject.GetComponent<GARBEZOText>("Bg/Discount/Discount");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Bg/Btn/Time");
        }
        #endregion

        UIBtnPurchase mBtnPurchase;

        public UIOptionalPack()
        {
        }

        /// <summary>
        /// Lets the widget wrap a GameObject passed in by the caller.
        /// </summary>
        public UIOptionalPack(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The purchase button is a child widget built on its node; it is shown per pack and
            // receives the current picks.
            mBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);

            mChildGroupControllerSelect.AddRefreshBarEvent<UISelectUnit>(OnRefreshBar);
        }

        void OnRefreshBar(int index, UISelectUnit unit)
        {
        }

        long mPackId;
        int mCfgID;
        /// <summary>
        /// Maps a group config ID to the chosen index; a group with no entry has no pick.
        /// </summary>
        Dictionary<int, int> mSelectedPack = new Dictionary<int, int>();
        public void Show(long packId)
        {
            // Shows the widget before storing the pack ID and redrawing.
            Show();
            mPackId = packId;

            mCfgID = Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftCfgID(packId);
            // Picks are cleared on every Show, so choices never carry over from an earlier pack.
            mSelectedPack.Clear();

            RefreshUI();
        }

        void RefreshUI()
        {
            // Stops before touching any widget when the config ID has no pack entry, leaving the
            // last drawn content in place.
            CPackCfg cfg = CPack.I(mCfgID);
            if (cfg == null)
            {
                return;
            }

            mBtnPurchase.Show(mPackId);

            UIHelper.GetPackFirstAndEndowItems(mCfgID, out var firstList, out var rewardList);
            ItemUnitHelper.RefreshReward(mChildGroupControllerFixed, rewardList);

            alteria.GiftInfo giftInfo = Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByID(mPackId);
            // Remaining purchases are the limit minus purchases made, clamped at zero: a limit of
            // 3 with 1 bought shows 2, and 3 or more bought shows 0.
            mGARBEZOTextTime.text = GARBEZO.Localization.LocalizationMgr.Format("Text_OptionalPack_LimitBuyTimes", Mathf.Max(0, giftInfo.GetLimitBuyCount() - giftInfo.purchaseNum));

            // The discount badge is hidden first and only reactivated when the pack has a
            // non-empty tag, so a pack without a tag never shows an old one.
            mGoDiscount.SetActive(false);
            if (!string.IsNullOrEmpty(cfg.Tag))
            {
                mGoDiscount.SetActive(true);
                mGARBEZOTextDiscount.text = cfg.Tag;
            }

            RefreshSelectList();
        }

        void RefreshSelectList()
        {
            // A pack with no entry in the group table shows no new optional slots; the child count
            // is not touched in that case.
            if (COptionalPack.Instance.Group2IDs.TryGetValue(mCfgID, out var selectGroup))
            {
                var count = selectGroup.Vals.Count;

                // Sets the number of slot children to match the group list before each slot is
                // bound by index.
                mChildGroupControllerSelect.RefreshChildCount(selectGroup.Vals.Count);
                for (int i = 0; i < count; i++)
                {
                    var groupCfgId = selectGroup.Vals[i];
                    var groupCfg = COptionalPack.I(groupCfgId);
                    var unitItem = mChildGroupControllerSelect.GetChildBindObject<UISelectUnit>(i);
                    if (unitItem != null)
                    {
                        // The click callback is assigned on every redraw, so reused slot children
                        // always route to this widget.
                        unitItem.OnSelectUnitClick = OnSelectUnitClick;
                        int selectIndex;
                        // A picked group shows the item and count at the stored index, e.g. index
                        // 2 draws ItemIds[2] with ItemNums[2]; without a pick, item 0 is passed,
                        // which hides the item template.
                        if (mSelectedPack.TryGetValue(groupCfgId, out selectIndex))
                        {
                            unitItem.Refresh(groupCfgId, groupCfg.ItemIds[selectIndex], groupCfg.ItemNums[selectIndex]);
                        }
                        else
                        {
                            unitItem.Refresh(groupCfgId, 0, 0);
                        }
                    }
                }
            }
        }

        void OnSelectUnitClick(UISelectUnit unit)
        {
            // Passes the group's current pick, or -1 when there is none, so the popup can
            // preselect it.
            WndMgr.Show<UIOptionalPackSelectPop>(new UIOptionalPackSelectPopData()
            {
                mGroupCfgId = unit.GroupCfgID,
                mSelectIndex = mSelectedPack.GetValueOrDefault(unit.GroupCfgID, -1),
                onSelectIndex = OnSelectItemComplete
            });
        }

        // index为-1说明不选择或者取消选择了
        void OnSelectItemComplete(int groupCfgId, int index)
        {
            // A negative index clears the group's pick and any other index replaces it, so each
            // group holds at most one pick.
            if (index < 0)
            {
                mSelectedPack.Remove(groupCfgId);
            }
            else
            {
                mSelectedPack[groupCfgId] = index;
            }

            // The full pick map is handed to the purchase button after each change, then the slots
            // are redrawn.
            mBtnPurchase.SetSelfSelectExtraInfo(mSelectedPack);

            RefreshSelectList();
        }

        #region 界面节点组件自动生成代码
        [UINodeDescribe(typeof(UIOptionalPack), "Bg/OptionalList/Viewport/Content/UISelectUnit")]
        class UISelectUnit : UIWidget
        {
            /// <summary>
            /// Set by the owning widget and invoked with this slot when the slot's root is clicked.
            /// </summary>
            public Action<UISelectUnit> OnSelectUnitClick { get; set; }

            ///<summary>
            /// 'UIItemTemplate'
            ///</summary>
            GameObject mGoUIItemTemplate;
            ///<summary>
            /// 'Empty'
            ///</summary>
            GameObject mGoEmpty;
            ///<summary>
            /// 'UIItemTemplate'
            ///</summary>
            ItemUnitView mItemUnitViewUIItemTemplate;
            public UISelectUnit()
            {
            }

            public UISelectUnit(GameObject go) { GameObject = go; }

            public GameObject GoUIItemTemplate { get { return mGoUIItemTemplate; } }
            public GameObject GoEmpty { get { return mGoEmpty; } }
            public ItemUnitView ItemUnitViewUIItemTemplate { get { return mItemUnitViewUIItemTemplate; } }
            void OnAutoLoad()
            {
                mGoUIItemTemplate = GameObject.FindByFullPath("UIItemTemplate");
                mGoEmpty = GameObject.FindByFullPath("Empty");
                mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("UIItemTemplate");
                // The click listener sits on the slot's own root object, so the whole slot is
                // clickable.
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnUISelectUnitTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Group config ID from the last Refresh; the owner reads it on click to know which
            /// group to open.
            /// </summary>
            public int GroupCfgID { get; private set; }

            public void Refresh(int cfgId, int itemId, int num)
            {
                GroupCfgID = cfgId;

                // The item template is only visible for a positive item ID, so passing 0 shows the
                // slot without an item.
                mGoUIItemTemplate.SetActive(itemId > 0);
                mItemUnitViewUIItemTemplate.Refresh(itemId, num, 0);
            }

            void OnBtnUISelectUnitTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                OnSelectUnitClick?.Invoke(this);
            }
        }
        #endregion
    }
}
