/*
 * Lists ship-equipment upgrade materials in a horizontal loop scroll. For the selected one, it
 * shows either a compose panel or a break panel. On show, LoadMaterialList builds a sorted id list
 * and a map from each produced item id to the config whose item is consumed to make it. The
 * selection comes from the window data or from the first list entry. Clicking a cell, or a
 * ComposeEquipMaterialSuccess event, reruns RefreshSelectMaterial. Count changes flow through
 * OnValueChange into RefreshComposeCountChange, which sets amounts and the gold button whose click
 * sends the compose request.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(30173110)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipUpgradeMaterial.prefab", "Window", UILabel.None)]
    public class UIShipEquipUpgradeMaterial : UIBase<UIShipEquipUpgradeMaterialData>
    {
        //属性
        protected GameObject mGoUIEquipMaterialItem;
        protected GameObject mGoCompositeGet;
        protected GameObject mGoBreakGet;
        protected GameObject mGoUICommonUseCount;
        protected GameObject mGoUIBtnGoldUnlock;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopScroll;
        protected GARBEZOText mUseDescText;
        protected GARBEZOText mGARBEZOTextTips;
        protected ItemUnitView mItemUnitViewPutMaterial;
        protected ItemUnitView mItemUnitViewGetMaterial;
        protected GARBEZOText mNameText;
        protected GameObject mBtnReturn;
        /// <summary>
        /// Item ids shown by the scroll, in ascending order, filled by LoadMaterialList; cell index
        /// maps straight into this list.
        /// </summary>
        private List<int> mMaterialList = new List<int>();
        /// <summary>
        /// Key is a produced item id (NewItemID), value is the config ID whose item is the
        /// ingredient; if several configs share a NewItemID, the last one iterated wins.
        /// </summary>
        private Dictionary<int, int> mMaterialMap = new Dictionary<int, int>();
        /// <summary>
        /// Item id of the highlighted cell; if OnShown finds neither a valid data id nor any list
        /// entry, the previous value stays.
        /// </summary>
        private int mSelectMaterialId;
        private UICommonUseCount mUICommonUseCount;
        private UIBtnGoldUnlock mUIBtnGoldUnlock;

        // excel:(UIEquipMaterialItem, true, goLoopScroll/View/Content/UIEquipMaterialItem, goLoopScroll)
        // child: {cfgId=(ItemUnitView, UIItemTemplate, goUIItemTemplate), goShowBtnFastBuy=(GameObject, FastBuy, goBtnFastBuy)}

        // excel:(UIEquipMaterialItem, false, root_GetPath/CompositeGet, root)
        // child: {}

        // excel:(UIEquipMaterialItem, false, root_GetPath/BreakGet, root)
        // child: {}

        // excel:(UICommonUseCount, false, root_GetPath/CompositeGet/UICommonUseCount, root)
        // child: {}

        // excel:(UIBtnGoldUnlock, false, root_GetPath/CompositeGet/UIBtnGoldUnlock, root)
        // child: {}

        // excel:(LoopHorizontalScrollRect, false, root_LoopScroll, root)
        // child: {}

        // excel:(UILabel, false, root_Use/Txt, root)
        // child: {}

        // excel:(UILabel, false, root_GetPath/CompositeGet/Tips, root)
        // child: {}

        // excel:(ItemUnitView, false, root_GetPath/CompositeGet/PutMaterial, root)
        // child: {}

        // excel:(ItemUnitView, false, root_GetPath/CompositeGet/GetMaterial , root)
        // child: {}

        // excel:(UILabel, false, root_Name/Txt, root)
        // child: {}


        private void OnAutoLoad()
        {
            mGoUIEquipMaterialItem = GameObject.FindByFullPath("Root/LoopScroll/View/Content/UIEquipMaterialItem");
            mGoCompositeGet = GameObject.FindByFullPath("Root/GetPath/CompositeGet");
            mGoBreakGet = GameObject.FindByFullPath("Root/GetPath/BreakGet");
            mGoUICommonUseCount = GameObject.FindByFullPath("Root/GetPath/CompositeGet/UICommonUseCount");
            mGoUIBtnGoldUnlock = GameObject.FindByFullPath("Root/GetPath/CompositeGet/UIBtnGoldUnlock");
            mLoopHorizontalScrollRectLoopScroll = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/LoopScroll");
            mUseDescText = GameObject.GetComponent<GARBEZOText>("Root/Use/Txt");
            mGARBEZOTextTips = GameObject.GetComponent<GARBEZOText>("Root/GetPath/CompositeGet/Tips");
            mItemUnitViewPutMaterial = GameObject.GetComponent<ItemUnitView>("Root/GetPath/CompositeGet/PutMaterial");
            mItemUnitViewGetMaterial = GameObject.GetComponent<ItemUnitView>("Root/GetPath/CompositeGet/GetMaterial ");
            mNameText = GameObject.GetComponent<GARBEZOText>("Root/Name/Txt");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

        public override bool IsInputDataRequired => false;
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each visible cell is a UIEquipMaterialItem built from the template and filled by
            // OnRefreshMaterialItem with its index.
            LoopScrollFactory.Create<UIEquipMaterialItem>(mLoopHorizontalScrollRectLoopScroll, mGoUIEquipMaterialItem, OnRefreshMaterialItem, null);
            mUICommonUseCount = new UICommonUseCount(mGoUICommonUseCount);
            // Any change of the compose count re-derives the ingredient amount and gold cost.
            mUICommonUseCount.OnValueChange = OnValueChange;
            mUIBtnGoldUnlock = new UIBtnGoldUnlock(mGoUIBtnGoldUnlock);
        }
        protected override void OnShown()
        {
            base.OnShown();
            // Must run first, since the fallback selection and totalCount below both read the
            // rebuilt list.
            LoadMaterialList();
            // The data id is accepted only when it is itself a config key; an id that exists only
            // as some config's NewItemID fails this check and falls back to the first list entry.
            if (CShipEquipUpMaterial.I(Data.selectMaterialId) != null)
            {
                mSelectMaterialId = Data.selectMaterialId;
            }
            else if (mMaterialList.Count > 0)
            {
                mSelectMaterialId = mMaterialList[0];
            }
            mLoopHorizontalScrollRectLoopScroll.totalCount = mMaterialList.Count;
            mLoopHorizontalScrollRectLoopScroll.RefreshCells(true);
            
            // Fills name, description and the compose or break panel for the chosen id; it also
            // refreshes cells so the highlight matches.
            RefreshSelectMaterial();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGoldUnlock.Hide();
        }
        //加载材料数据
        private void LoadMaterialList()
        {
            mMaterialList.Clear();
            mMaterialMap.Clear();
            // Configs is keyed by config ID, which is why the keys go straight into the list and
            // ContainsKey tests membership.
            var all = CShipEquipUpMaterial.Instance.Configs;
            foreach (var config in all)
            {
                mMaterialList.Add(config.Key);
                var lowId = config.Value.NewItemID;
                if (lowId > 0)
                {
                    mMaterialMap[lowId] = config.Value.ID;
                }
                // Adds produced items that have no config of their own so they still get a cell;
                // the Contains check stops a second copy when several configs produce the same
                // item. Example: configs 101→102 and 102→103 give list [101,102,103] and map
                // {102:101, 103:102}.
                if (lowId > 0 && !all.ContainsKey(lowId) && !mMaterialList.Contains(lowId))
                {
                    mMaterialList.Add(lowId);
                }
            }
            // Sorting fixes the display order by id regardless of dictionary enumeration order.
            mMaterialList.Sort();
        }
        //刷新材料节点
        private void OnRefreshMaterialItem(UIEquipMaterialItem unit, int index)
        {
            // The scroll may ask for indices outside the list; such cells are left as they are.
            if (index < 0 || index >= mMaterialList.Count)
            {
                return;
            }
            var id = mMaterialList[index];
            long num = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(id);
            unit.Refresh(id, num);
            unit.SetSelected(id == mSelectMaterialId);
            // Assigned rather than added, so reusing a cell never stacks handlers.
            unit.OnClick = OnClickMaterialItem;
        }

        private void RefreshSelectMaterial()
        {
            // Redraws visible cells so the selection highlight follows mSelectMaterialId.
            mLoopHorizontalScrollRectLoopScroll.RefreshCells();
            var itemInfo = CItem.I(mSelectMaterialId);
            if (itemInfo != null)
            {
                mNameText.text = itemInfo.Name;
                mUseDescText.text = itemInfo.Desc;
            }

            //如果有下级就是合成界面
            if (mMaterialMap.TryGetValue(mSelectMaterialId, out var value))
            {
                mGoCompositeGet.SetActive(true);
                mGoBreakGet.SetActive(false);
                var cfg = CShipEquipUpMaterial.I(value);
                if (cfg != null)
                {
                    mItemUnitViewPutMaterial.Refresh(cfg.ID, 0, 0);
                    mItemUnitViewGetMaterial.Refresh(cfg.NewItemID, 0, 0);
                    //主材料有几个
                    long num = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(value);
                    int putNum = cfg.ToUpMaterialNum;
                    // Integer division gives whole composes only: owning 25 with putNum 10 gives
                    // 2.
                    long maxComposeNum = num/ putNum;
                    // min is 1 when at least one compose is affordable, else 0. With max 2 the
                    // range is 1..2 starting at 1; with max 0 it is 0..0 at 0.
                    int min = Math.Min(1, (int) maxComposeNum);
                    int cur = Math.Min(1, min);
                    mUICommonUseCount.SetMinMax(min, (int) maxComposeNum, 1);
                    mUICommonUseCount.SetCur(cur);

                    // The tip text receives the per-compose amount, the ingredient name and the
                    // selected product name.
                    mGARBEZOTextTips.text = LocalizationMgr.Format("Text_ShipEquipUpgradeMaterial_GetTips",
                        putNum, LocalizationMgr.Get(CItem.I(value).Name), LocalizationMgr.Get(itemInfo.Name));
                }
                // Runs even when cfg is null; it repeats the lookup itself and then changes
                // nothing further.
                RefreshComposeCountChange();
            }
            else
            {
                mGoCompositeGet.SetActive(false);
                mGoBreakGet.SetActive(true);
            }
        }

        private void OnValueChange(int last, int cur)
        {
            RefreshComposeCountChange();
        }

        private void RefreshComposeCountChange()
        {
            int composeCount = mUICommonUseCount.Cur;
            if (mMaterialMap.TryGetValue(mSelectMaterialId, out var value))
            {
                mGoCompositeGet.SetActive(true);
                mGoBreakGet.SetActive(false);
                var cfg = CShipEquipUpMaterial.I(value);
                if (cfg != null)
                {
                    // The put amount scales with the count: count 2 with 10 per compose shows 20.
                    mItemUnitViewPutMaterial.SetAmountLabelText(UIHelper.ThreeDigitsCommaSeparated(composeCount * cfg.ToUpMaterialNum));
                    mItemUnitViewGetMaterial.SetAmountLabelText(UIHelper.ThreeDigitsCommaSeparated(composeCount));
                    // Gold cost is ToUpCoinNum times the count; the button is re-bound to
                    // OnClickComposeBtn on each change.
                    mUIBtnGoldUnlock.Refresh(cfg.ToUpCoinNum * composeCount, OnClickComposeBtn);
                }
            }
        }

        private void OnComposeEquipMaterialSuccess(long cfgId)
        {
            // Storage has changed after a compose, so the affordable maximum, count range and cell
            // amounts are all recomputed.
            RefreshSelectMaterial();
        }
        
        //事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, which lets UnregisterEvent drop every handler
            // by owner.
            EventMgr.I.RegisterEvent<long>(TEventType.ComposeEquipMaterialSuccess, OnComposeEquipMaterialSuccess, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        //操作事件
        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        void OnClickMaterialItem(UIEquipMaterialItem unit)
        {
            mSelectMaterialId = unit.cfgId;
            RefreshSelectMaterial();
        }

        void OnClickComposeBtn()
        {
            if (mMaterialMap.TryGetValue(mSelectMaterialId, out var value))
            {
                int composeCount = mUICommonUseCount.Cur;
                // Sends the ingredient config id; a count of 0 or below is raised to 1 before the
                // request.
                UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<ShipMeta>()
                    .ReqComposeEquipMaterial(value, composeCount <= 0 ? 1 : composeCount), true);
            }
           
        }

        /// <summary>
        /// One scroll cell: an item icon with its owned count plus an optional fast-obtain button.
        /// </summary>
        class UIEquipMaterialItem : UIWidget
        {
            /// <summary>
            /// Item id last passed to Refresh; read by the window when this cell is clicked and by
            /// the fast-obtain button.
            /// </summary>
            public int cfgId { get; private set; }
            private ItemUnitView mItemUnitViewUIItemTemplate;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;

            private GameObject mBtnFastBuy;
            public GameObject BtnFastBuy => mBtnFastBuy;
            public Action<UIEquipMaterialItem> OnClick;

            public UIEquipMaterialItem()
            {
            }

            public UIEquipMaterialItem(GameObject go)
            {
                this.GameObject = go;
            }
        
            // excel:(ItemUnitView, false, root/UIItemTemplate, root)
            // child: {}

            // excel:(GameObject, false, root/FastBuy, root)
            // child: {}

            private void OnAutoLoad()
            {
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mBtnFastBuy = mGo.FindByFullPath("FastBuy");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnFastBuy, OnBtnFastBuyTrigger);
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
                mItemUnitViewUIItemTemplate.onClick = OnClickItem;
            }

            public void Refresh(int itemId, long num)
            {
                cfgId = itemId;
                mItemUnitViewUIItemTemplate.Refresh(itemId, num, 0);
                //检查显示快速获得按钮
                CItemCfg cfg = UIHelper.GetItemCfgByID(itemId);
                // The fast-obtain button appears only when the item config exists and lists at
                // least one obtain entry.
                mBtnFastBuy.SetActive(cfg != null && cfg.ObtainID.Count > 0);
            }

            public void SetSelected(bool selected)
            {
                mItemUnitViewUIItemTemplate.SetSelected(selected);
            }
            
            void OnBtnFastBuyTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ShowItemObtain(cfgId);   
            }
            
            void OnClickItem(ItemUnitView item)
            {
                // Forwards an icon click to the window, which is set through OnClick on each
                // refresh.
                OnClick?.Invoke(this);
            }
        }
    }
}
