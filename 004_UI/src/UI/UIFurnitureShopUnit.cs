/*
 * Drives one cell of the furniture shop list, filling it from one of three config kinds
 * (furniture, furniture skin, decorate skin) and turning a click into the matching action. Each
 * Refresh overload first calls ResetInfo to hide optional parts, stores its config in a field,
 * then runs the RefreshBaseInfo, RefreshCost, RefreshResource, RefreshPlaceNum and
 * RefreshUnLockRoot overloads for that kind, which read player state from FurnitureMeta and
 * BasicMeta. OnBtnRootTrigger invokes whichever of clickEvent and clickUnitEvent are set: the
 * first two overloads set clickEvent, the last two set clickUnitEvent, and ResetInfo clears
 * neither. For decorate-skin cells, EventMgr events re-run the cost or selection display when the
 * matching skin or unlock task changes. A furniture click that passes every check loads a
 * placement preview asynchronously and then switches the build system into placement mode.
 */
using System.Collections.Generic;
using GARBEZO.UI;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameCommon.Const;
using alteria;
using TGS;
using Logic;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using System;
using System.Linq;
using System.Threading;
using EasyBuildSystem.Features;

namespace UI
{
    /// <summary>
    /// The attribute ties this widget type to the FurnitureShop window and to a node path inside
    /// it.
    /// </summary>
    [UINodeDescribeAttribute(typeof(FurnitureShop), "UIRoot/Root/Content/Viewport/Content/FurnitureShopUnit")]
    public class UIFurnitureShopUnit : UIWidget
    {
        /// <summary>
        /// Furniture config types this cell treats apart. Capacity is FurnitureConst's resource
        /// type, the one that FurnitureMeta refuses with ErrCodeNoHaveRoomCapacity in a full room;
        /// the code gives Function no value, so it takes FurnitureConst's player function type.
        /// </summary>
        private enum FurnitureShopType
        {
            Capacity = FurnitureConst.CFurnitureResType,
            Function = FurnitureConst.CFurniturePlayerFunctionType,
        }

        /// <summary>
        /// The affix whose amount the cell shows as the furniture's prestige; the code gives it no
        /// value.
        /// </summary>
        private enum Prop
        {
            FurniturePresitge = 1,
        }

        /// <summary>
        /// Read by OnClickFurniture, OnBtnSkinTrigger and the furniture overloads; the
        /// decorate-skin overload sets it to null.
        /// </summary>
        public CFurnitureDecorateCfg mCfg;
        public CFurnitureSkinCfg mSkinCfg;
        /// <summary>
        /// A non-null value is what lets the three EventMgr handlers act on this cell; only the two
        /// selectable overloads set or clear it, so the other overloads leave it unchanged.
        /// </summary>
        public CFurnitureDecorateSkinCfg mSkinDecorateCfg;
        /// <summary>
        /// Set to OnClickFurniture or OnClickSkin by the shop-list overloads and called with the
        /// pointer data from the Root click.
        /// </summary>
        Action<GameObject, PointerEventData> clickEvent;
        /// <summary>
        /// Caller-supplied callback from the selectable overloads; it receives this cell, so the
        /// caller can read its configs.
        /// </summary>
        Action<UIFurnitureShopUnit> clickUnitEvent;
        GameObject mGoRoot;
        GameObject mGoUnLock;
        GameObject mGoLock;
        GameObject mGoHaveImg;
        GameObject mGoPlaceRoot;
        GameObject mGoDesc;
        GameObject mGoRed;
        GameObject mGoLevelSlider;
        GameObject mGoUnlockLevel;
        GameObject mGoLockTips;
        GameObject mGoActivation;
        GameObject mGoAffixDesc;
        GameObject mGoAffixActivation;
        GameObject mGoSelect;
        GameObject mGoShowIcon;
        GARBEZOImage mGARBEZOImageItem;
        GARBEZOText mGARBEZOTextName;
        GARBEZOImage mGARBEZOImageNameImg;
        ItemUnitView mItemUnitViewPrice;
        GARBEZOText mGARBEZOTextStorageNum;
        ItemUnitView mItemUnitViewResource;
        GARBEZOText mGARBEZOTextPlaceNum;
        GARBEZOText mGARBEZOTextTitle;
        GARBEZOText mGARBEZOTextDesc;
        GARBEZOImage mGARBEZOImageLockItem;
        GARBEZOText mGARBEZOTextLockName;
        GARBEZOText mGARBEZOTextLockLevel;
        Slider mSliderLevelSlider;
        GARBEZOText mGARBEZOTextLevelSliderTxt;
        GARBEZOText mGARBEZOTextAffixDesc;
        GARBEZOImage mGARBEZOImagePriceImg;
        GameObject mBtnRoot;
        GameObject mBtnSkin;

        public UIFurnitureShopUnit()
        {
        }

        public UIFurnitureShopUnit(GameObject go)
        {
            base.GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Caches each child by its path under the cell's GameObject. The paths must match the
        /// prefab layout, because every Refresh method uses these fields without checking them.
        /// </summary>
        void OnAutoLoad()
        {
            mGoRoot = mGo.FindByFullPath("Root");
            mGoUnLock = mGo.FindByFullPath("Root/UnLock");
            mGoLock = mGo.FindByFullPath("Root/Lock");
            mGoHaveImg = mGo.FindByFullPath("Root/UnLock/HaveImg");
            mGoPlaceRoot = mGo.FindByFullPath("Root/UnLock/Item/PlaceRoot");
            mGoDesc = mGo.FindByFullPath("Root/UnLock/Desc");
            mGoRed = mGo.FindByFullPath("Root/UnLock/Red");
            mGoLevelSlider = mGo.FindByFullPath("Root/Lock/LevelSlider");
            mGoUnlockLevel = mGo.FindByFullPath("Root/Lock/UnlockLevel");
            mGoLockTips = mGo.FindByFullPath("Root/Lock/LockTips");
            mGoActivation = mGo.FindByFullPath("Root/UnLock/Content/Resource/Num/Activation");
            mGoAffixDesc = mGo.FindByFullPath("Root/UnLock/Content/AffixDesc");
            mGoAffixActivation = mGo.FindByFullPath("Root/UnLock/Content/AffixDesc/AffixActivation");
            mGoSelect = mGo.FindByFullPath("Root/UnLock/Select");
            mGoShowIcon = mGo.FindByFullPath("Root/UnLock/ShowIcon");
            mGARBEZOImageItem = mGo.GetComponent<GARBEZOImage>("Root/UnLock/Item");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Root/UnLock/Name");
            mGARBEZOImageNameImg = mGo.GetComponent<GARBEZOImage>("Root/UnLock/Name/Img");
            mItemUnitViewPrice = mGo.GetComponent<ItemUnitView>("Root/UnLock/Price");
            mGARBEZOTextStorageNum = mGo.GetComponent<GARBEZOText>("Root/UnLock/HaveImg/StorageNum");
            mItemUnitViewResource = mGo.GetComponent<ItemUnitView>("Root/UnLock/Content/Resource");
            mGARBEZOTextPlaceNum = mGo.GetComponent<GARBEZOText>("Root/UnLock/Item/PlaceRoot/PlaceNum");
            mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Root/UnLock/Content/Title");
            mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Root/UnLock/Desc");
            mGARBEZOImageLockItem = mGo.GetComponent<GARBEZOImage>("Root/Lock/LockItem");
            mGARBEZOTextLockName = mGo.GetComponent<GARBEZOText>("Root/Lock/LockName");
            mGARBEZOTextLockLevel = mGo.GetComponent<GARBEZOText>("Root/Lock/UnlockLevel/LockLevel");
            mSliderLevelSlider = mGo.GetComponent<Slider>("Root/Lock/LevelSlider");
            mGARBEZOTextLevelSliderTxt = mGo.GetComponent<GARBEZOText>("Root/Lock/LevelSlider/LevelSliderTxt");
            mGARBEZOTextAffixDesc = mGo.GetComponent<GARBEZOText>("Root/UnLock/Content/AffixDesc/AffixDesc");
            mGARBEZOImagePriceImg = mGo.GetComponent<GARBEZOImage>("Root/UnLock/Price/Img");
            // Root is looked up again as the click target, so a click anywhere on the cell reaches
            // OnBtnRootTrigger.
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRoot, OnBtnRootTrigger, false);
            // The Skin button is hidden by ResetInfo and shown only by the furniture
            // RefreshBaseInfo.
            mBtnSkin = mGo.FindByFullPath("Root/UnLock/Skin");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnSkin, OnBtnSkinTrigger, false);
        }


        /// <summary>
        /// Subscribes to the three events handled below. Each handler returns early unless
        /// mSkinDecorateCfg is set, so only decorate-skin cells react.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, int>(TEventType.OnChangeFurnitureDecorateSkin, OnChangeFurnitureDecorateSkin, this);
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshFurnitureDecorateSkin, OnRefreshFurnitureDecorateSkin, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
        }

        /// <summary>
        /// One call drops every subscription keyed on this widget, which covers all three
        /// registered in RegisterEvent.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Fills the cell for a furniture config in the shop list: icons and name, cost, stored and
        /// placed counts, affix or energy line, and lock state. Clicks are then routed to
        /// OnClickFurniture. The GameObject is renamed with the config ID, so ID 1203 gives
        /// UIFurnitureShopUnit_1203.
        /// </summary>
        public void Refresh(CFurnitureDecorateCfg cfg)
        {
            ResetInfo();

            mGo.name = $"UIFurnitureShopUnit_{cfg.ID}";
            mCfg = cfg;
            RefreshBaseInfo(cfg);
            RefreshCost(cfg);
            RefreshPlaceNum(cfg);
            RefreshResource(cfg);
            RefreshUnLockRoot(cfg);
            clickEvent = OnClickFurniture;

            // Attaches a New-mode furniture red point for this config ID to the Red node.
            global::RedPointComponentHelper.AddRedPoint(mGoRed, Red.RedPointType.Furniture, cfg.ID, 0, Red.RedPointMode.New, true);
        }

        /// <summary>
        /// Fills the cell for a furniture skin. There are no stored or placed counts for skins, and
        /// clicks go to OnClickSkin.
        /// </summary>
        public void Refresh(CFurnitureSkinCfg cfg)
        {
            ResetInfo();

            mGo.name = $"UIFurnitureShopUnit_{cfg.ID}";
            mSkinCfg = cfg;
            // RefreshBaseInfo forces the unlocked view, so RefreshUnLockRoot must run after it to
            // set the real lock state.
            RefreshBaseInfo(cfg);
            RefreshCost(cfg);
            RefreshResource(cfg);
            RefreshUnLockRoot(cfg);
            clickEvent = OnClickSkin;
        }

        /// <summary>
        /// Fills the cell for a decorate skin in a selectable list. mCfg is cleared so furniture
        /// fields are not used for it. RefreshUnLockRoot is not called, so the Lock and UnLock
        /// roots keep the state they already had.
        /// </summary>
        public void Refresh(CFurnitureDecorateSkinCfg cfg, bool selected, Action<UIFurnitureShopUnit> click)
        {
            ResetInfo();

            mGo.name = $"UIFurnitureShopUnit_{cfg.ID}";
            mSkinDecorateCfg = cfg;
            mCfg = null;
            // Must come after ResetInfo, which turns the selection mark off.
            mGoSelect.SetActive(selected);
            mGARBEZOImageItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOTextName.text = cfg.Name;
            mGARBEZOImageLockItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOTextLockName.text = cfg.Name;
            mGoShowIcon.SetActive(false);
            RefreshResource(cfg);
            RefreshCost(cfg);
            clickUnitEvent = click;
        }

        /// <summary>
        /// Fills the cell for a furniture config as an entry of the same selectable list, shown as
        /// owned with no price or affix line. mSkinDecorateCfg is cleared so the EventMgr handlers
        /// ignore this cell.
        /// </summary>
        public void Refresh(CFurnitureDecorateCfg cfg, bool selected, Action<UIFurnitureShopUnit> click)
        {
            ResetInfo();

            mGo.name = $"UIFurnitureShopUnit_{cfg.ID}";
            mCfg = cfg;
            mSkinDecorateCfg = null;
            mGoSelect.SetActive(selected);
            mGARBEZOImageItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOTextName.text = cfg.Name;
            mGARBEZOImageLockItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOTextLockName.text = "Text_Warehouse_Order_1";
            mGoAffixDesc.SetActive(false);
            mItemUnitViewPrice.gameObject.SetActive(false);
            mGoDesc.SetActive(true);
            mGARBEZOTextDesc.text = "Text_Furniture_UI_Have_Item";
            clickUnitEvent = click;
            mGoShowIcon.SetActive(false);
        }

        /// <summary>
        /// Hides the parts that the Refresh overloads show only on demand, so a reused cell does
        /// not keep the previous config's skin button, counts, activation marks or selection. The
        /// price, desc, affix and resource nodes are reset by the RefreshCost and RefreshResource
        /// methods instead.
        /// </summary>
        void ResetInfo()
        {
            mBtnSkin.SetActive(false);
            mGoHaveImg.SetActive(false);
            mGoPlaceRoot.SetActive(false);
            mGoActivation.SetActive(false);
            mGoAffixActivation.SetActive(false);
            mGoSelect.SetActive(false);
        }


        void RefreshBaseInfo(CFurnitureDecorateCfg cfg)
        {
            mGARBEZOImageItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOTextName.text = cfg.Name;
            mGARBEZOImageLockItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOTextLockName.text = cfg.Name;
            mGARBEZOTextLockLevel.text = cfg.UnlockLevel.ToString();

            FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();

            // The skin button appears only when the config lists at least one skin and
            // FurnitureMeta.HasFurniture reports this ID for the player.
            mBtnSkin.SetActive(cfg.FurnitureSkin.Count > 0 && furnitureMeta.HasFurniture(cfg.ID));

            // ShowIcon marks furniture whose HeroShow is not null or empty.
            mGoShowIcon.SetActive(!string.IsNullOrEmpty(cfg.HeroShow));

        }

        /// <summary>
        /// Shows either the desc text or a price. When the occupied count has reached NumMax and
        /// NumMax is not negative, the desc shows SourceDesc if NumMax is 0 and the max-reached
        /// text otherwise. A negative NumMax never takes this branch, so it sets no cap here. For
        /// example, NumMax 3 with 3 occupied shows the max text, and NumMax 0 with 0 occupied shows
        /// SourceDesc.
        /// </summary>
        void RefreshCost(CFurnitureDecorateCfg cfg)
        {
            FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            mGoDesc.SetActive(false);
            mItemUnitViewPrice.gameObject.SetActive(false);
            if (furnitureMeta.GetFurnitureOccupyCount(cfg.ID) >= cfg.NumMax && cfg.NumMax >= 0)
            {
                mGoDesc.SetActive(true);
                mGARBEZOTextDesc.text = (cfg.NumMax == 0 ? cfg.SourceDesc : "Text_Furniture_Num_Max");
            }
            else
            {
                // A price is shown only if the config names a currency. The currency and amount
                // shown are taken from FurnitureMeta.GetCurCreateCost, not from the config, and a
                // price of 0 is relabeled as free.
                if (cfg.CurrencyID > 0)
                {
                    mItemUnitViewPrice.gameObject.SetActive(true);
                    furnitureMeta.GetCurCreateCost(cfg.ID, out int currencyId, out long price);
                    mItemUnitViewPrice.Refresh(currencyId, price, 0);
                    if (price == 0)
                    {
                        mItemUnitViewPrice.SetAmountLabelText("Text_Btn_Free");
                    }
                }
            }
        }

        /// <summary>
        /// PropType takes precedence over EnergyCap: when both are set, only the affix line shows.
        /// Energy is shown as an item view whose amount label is replaced by GetSymbolNumber's
        /// text.
        /// </summary>
        void RefreshResource(CFurnitureDecorateCfg cfg)
        {
            mGoAffixDesc.SetActive(false);
            mItemUnitViewResource.gameObject.SetActive(false);
            if (cfg.PropType > 0)
            {
                mGoAffixDesc.SetActive(true);
                mGARBEZOTextAffixDesc.text = UIHelper.GetAffixInfo(cfg.PropType, cfg.PropNum, true);
            }
            else if (cfg.EnergyCap > 0)
            {
                mItemUnitViewResource.gameObject.SetActive(true);
                mItemUnitViewResource.Refresh((long)ResID.ENERGY, cfg.EnergyCap, 0);
                mItemUnitViewResource.SetAmountLabelText(UIHelper.GetSymbolNumber(cfg.EnergyCap));
            }
        }


        /// <summary>
        /// The second argument of GetFurnitureCount selects the count: false feeds the storage
        /// badge and true feeds the placed count. Both activation marks appear only when at least
        /// one copy is placed. For example, 2 stored and 0 placed shows the storage badge with 2,
        /// but no place count and no activation.
        /// </summary>
        void RefreshPlaceNum(CFurnitureDecorateCfg cfg)
        {
            FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            var storageNum = furnitureMeta.GetFurnitureCount(cfg.ID, false);
            mGoHaveImg.SetActive(storageNum > 0);
            mGARBEZOTextStorageNum.text = storageNum.ToString();

            var placeNum = furnitureMeta.GetFurnitureCount(cfg.ID, true);
            mGoPlaceRoot.SetActive(placeNum > 0);
            mGARBEZOTextPlaceNum.text = placeNum.ToString();

            mGoActivation.SetActive(placeNum > 0);
            mGoAffixActivation.SetActive(placeNum > 0);
        }

        /// <summary>
        /// For function-type furniture, the function's unlock state replaces the level check and
        /// LockTips replaces the level slider. Other types show level progress; for example, level
        /// 4 with UnlockLevel 10 shows 4/10 on the slider. At or above the unlock level, the UnLock
        /// root shows instead of Lock.
        /// </summary>
        void RefreshUnLockRoot(CFurnitureDecorateCfg cfg)
        {
            int level = G.Player.GetMeta<BasicMeta>().Level;
            bool unLock = level >= cfg.UnlockLevel;
            if (cfg.Type == (int)FurnitureShopType.Function)
            {
                unLock = UIHelper.IsUnlock((FunctionType)cfg.FunctionID, false);
                mGoLevelSlider.SetActive(false);
                mGoLockTips.SetActive(true);
                mGoUnlockLevel.SetActive(false);
            }
            else
            {
                mGoLevelSlider.SetActive(true);
                mGoLockTips.SetActive(false);
                mGoUnlockLevel.SetActive(true);
                mGARBEZOTextLevelSliderTxt.text = string.Format("{0}/{1}", level, cfg.UnlockLevel);
                // The float cast keeps the ratio fractional, so level 4 of 10 gives 0.4; integer
                // division would give 0 for every level below the target.
                mSliderLevelSlider.value = (float)level / cfg.UnlockLevel;
            }
            mGoUnLock.SetActive(unLock);
            mGoLock.SetActive(!unLock);

            // The lock icon is set again here after RefreshBaseInfo has already set it.
            mGARBEZOImageLockItem.SetImageWithDisplayKey(cfg.Icon);
        }

        /// <summary>
        /// Forces the unlocked view and hides the affix line and ShowIcon. The skin Refresh then
        /// calls RefreshUnLockRoot, which recomputes Lock and UnLock from the skin's Level.
        /// </summary>
        void RefreshBaseInfo(CFurnitureSkinCfg cfg)
        {
            mGARBEZOImageItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOImageLockItem.SetImageWithDisplayKey(cfg.Icon);
            mGARBEZOTextLockName.text = cfg.Name;
            mGARBEZOTextLockLevel.text = cfg.Level.ToString();
            mGARBEZOTextName.text = cfg.Name;
            mGoUnLock.SetActive(true);
            mGoLock.SetActive(false);
            mGoAffixDesc.SetActive(false);
            mGoShowIcon.SetActive(false);
        }

        /// <summary>
        /// Uses the same level-progress display as furniture, with the skin's Level as the target.
        /// Skins have no function-type branch, so the slider and the level text always show.
        /// </summary>
        void RefreshUnLockRoot(CFurnitureSkinCfg cfg)
        {
            int level = G.Player.GetMeta<BasicMeta>().Level;
            bool unLock = level >= cfg.Level;
            {
                mGoLevelSlider.SetActive(true);
                mGoLockTips.SetActive(false);
                mGoUnlockLevel.SetActive(true);
                mGARBEZOTextLevelSliderTxt.text = string.Format("{0}/{1}", level, cfg.Level);
                mSliderLevelSlider.value = (float)level / cfg.Level;
            }
            mGoUnLock.SetActive(unLock);
            mGoLock.SetActive(!unLock);

            mGARBEZOImageLockItem.SetImageWithDisplayKey(cfg.Icon);
        }

        /// <summary>
        /// Checks in order: an unlocked skin shows the owned text; a skin with no currency or a
        /// zero amount shows SourceDesc; otherwise the configured currency and amount are shown as
        /// they are.
        /// </summary>
        void RefreshCost(CFurnitureSkinCfg cfg)
        {
            FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            mItemUnitViewPrice.gameObject.SetActive(false);
            mGoDesc.SetActive(false);

            if (furnitureMeta.IsSkinUnLock(cfg.ID))
            {
                mGoDesc.SetActive(true);
                mGARBEZOTextDesc.text = "Text_Furniture_UI_Have_Item";
                return;
            }

            if (cfg.CurrencyID == 0 || cfg.CurrencyValue == 0)
            {
                mGoDesc.SetActive(true);
                mGARBEZOTextDesc.text = cfg.SourceDesc;
                return;
            }

            mItemUnitViewPrice.gameObject.SetActive(true);
            mItemUnitViewPrice.Refresh(cfg.CurrencyID, cfg.CurrencyValue, 0);
        }

        /// <summary>
        /// Uses only the first affix ID of the skin, and looks up its value in AffixInfos with 0 if
        /// the ID is absent. The prestige affix is shown as a prestige resource using cfg.Prestige
        /// rather than the affix value; any other affix is shown as affix text. An empty AffixInfos
        /// leaves both hidden.
        /// </summary>
        void RefreshResource(CFurnitureSkinCfg cfg)
        {
            mGoAffixDesc.SetActive(false);
            mItemUnitViewResource.gameObject.SetActive(false);
            if (cfg.AffixInfos.Count <= 0)
            {
                return;
            }
            int affixID = cfg.AffixIDs.FirstOrDefault();
            int affixValue = cfg.AffixInfos.GetValueOrDefault(affixID);
            if (affixID == (int)Prop.FurniturePresitge)
            {
                mItemUnitViewResource.gameObject.SetActive(true);
                mItemUnitViewResource.Refresh(ResID.PRESTIGE, cfg.Prestige, 0);
            }
            else
            {
                mGoAffixDesc.SetActive(true);
                mGARBEZOTextAffixDesc.text = UIHelper.GetAffixInfo(affixID, affixValue, true);
            }
        }

        /// <summary>
        /// Re-runs the decorate-skin cost display only for the skin named by the event, so the cost
        /// area follows FurnitureMeta's current unlock state for it.
        /// </summary>
        void OnRefreshFurnitureDecorateSkin(int skinId)
        {
            if (mSkinDecorateCfg == null)
            {
                return;
            }

            if (mSkinDecorateCfg.ID != skinId)
            {
                return;
            }

            RefreshCost(mSkinDecorateCfg);
        }

        /// <summary>
        /// Reacts only to the unlock task this skin waits on, so RefreshCost re-reads
        /// IsTaskCompleted and can replace the task description with the price.
        /// </summary>
        void OnFunctionUnlockTaskFinished(int taskId)
        {
            if (mSkinDecorateCfg == null)
            {
                return;
            }

            if (mSkinDecorateCfg.UnlockTask != taskId)
            {
                return;
            }

            RefreshCost(mSkinDecorateCfg);
        }

        /// <summary>
        /// Every decorate-skin cell receives this event, and only the one whose ID equals skinId
        /// keeps its selection mark. Cells filled from a furniture config have no decorate skin and
        /// return without changing their mark.
        /// </summary>
        void OnChangeFurnitureDecorateSkin(int furnitureCfgId, int skinId)
        {
            if (mSkinDecorateCfg == null)
            {
                return;
            }

            mGoSelect.SetActive(mSkinDecorateCfg.ID == skinId);
        }

        /// <summary>
        /// Decorate skins have no energy line; only a positive PropType shows the affix text.
        /// </summary>
        void RefreshResource(CFurnitureDecorateSkinCfg cfg)
        {
            mGoAffixDesc.SetActive(false);
            mItemUnitViewResource.gameObject.SetActive(false);
            if (cfg.PropType > 0)
            {
                mGoAffixDesc.SetActive(true);
                mGARBEZOTextAffixDesc.text = UIHelper.GetAffixInfo(cfg.PropType, cfg.PropNum, true);
            }
        }

        /// <summary>
        /// Checks in order: an unlocked skin shows the owned text, then an unfinished unlock task
        /// shows that task's description, then the price by GetType. Type 1 shows the currency and
        /// amount in Value[0] and Value[1]. Type 3 shows the ConsumeItem and Price of shop item
        /// Value[0]. Type 2 shows the formatted price of pack Value[0] as desc text. Any other
        /// GetType leaves both price and desc hidden.
        /// </summary>
        void RefreshCost(CFurnitureDecorateSkinCfg cfg)
        {
            FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            mItemUnitViewPrice.gameObject.SetActive(false);
            mGoDesc.SetActive(false);

            if (furnitureMeta.IsDecorateSkinUnLock(cfg.ID))
            {
                mGoDesc.SetActive(true);
                mGARBEZOTextDesc.text = "Text_Furniture_UI_Have_Item";
                return;
            }
            else if (cfg.UnlockTask > 0 && !furnitureMeta.IsTaskCompleted(cfg.UnlockTask))
            {
                mGoDesc.SetActive(true);
                var task = CFunctionUnlockTask.I(cfg.UnlockTask);
                mGARBEZOTextDesc.text = UIHelper.GetTaskDesc(task);
                return;
            }

            switch (cfg.GetType)
            {
                case 1://结晶
                    mItemUnitViewPrice.gameObject.SetActive(true);
                    mItemUnitViewPrice.Refresh(cfg.Value[0], cfg.Value[1], 0);
                    break;
                case 3://物品

                    CShopItemCfgCfg shopItemCfg = CShopItemCfg.I(cfg.Value[0]);
                    mItemUnitViewPrice.gameObject.SetActive(true);
                    mItemUnitViewPrice.Refresh(shopItemCfg.ConsumeItem, shopItemCfg.Price, 0);

                    break;
                case 2://货币
                    mGoDesc.SetActive(true);
                    string price = CPack.I(cfg.Value[0]).Price;
                    mGARBEZOTextDesc.text = UIHelper.GetProductFormattedPrice(price);
                    break;
            }
        }

        /// <summary>
        /// Re-reads the furniture config by mCfg's ID and opens the FurnitureSkin window for it
        /// only when that config lists skins.
        /// </summary>
        void OnBtnSkinTrigger(GameObject arg0, PointerEventData pointerEventData)
        {
            var cfg = CFurnitureDecorate.I(mCfg.ID);
            if (cfg == null || cfg.FurnitureSkin.Count == 0)
            {
                return;
            }
            var data = new UIFurnitureSkinData();
            data.furnitureCfgId = mCfg.ID;
            WndMgr.Show<FurnitureSkin>(data);
        }

        /// <summary>
        /// Runs both callbacks when set, so the Refresh overloads that assigned them decide what a
        /// click does.
        /// </summary>
        void OnBtnRootTrigger(GameObject arg0, PointerEventData pointerEventData)
        {
            clickEvent?.Invoke(arg0, pointerEventData);
            clickUnitEvent?.Invoke(this);
        }

        /// <summary>
        /// Runs its checks in order before placing. First the player level. Then, by type: free
        /// capacity for capacity furniture, the function unlock for function furniture, or, for
        /// other furniture with NumMax 0 and none owned, a preview window. Then the placement cap,
        /// then the guide shortcut. Any failed check returns without placing.
        /// </summary>
        void OnClickFurniture(GameObject arg0, PointerEventData pointerEventData)
        {
            var furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            // 等级未解锁
            if (G.Player.GetMeta<BasicMeta>().Level < mCfg.UnlockLevel)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodePlayerLevelTooLow);
                return;
            }

            // 检查家具容量是否已满
            if (mCfg.Type == (int)FurnitureShopType.Capacity)
            {

                // A remaining capacity of 0 blocks placement. The player is sent to obtain the
                // capacity item when UIHelper allows it, and otherwise sees the no-capacity error.
                var remain = furnitureMeta.GetCapacity() - furnitureMeta.GetOccupyCapacity();
                if (remain == 0)
                {
                    var itemCfgId = FurnitureConst.FURNITURE_CAPACITY_ITEM_ID;
                    if (UIHelper.CanShowItemObtain(itemCfgId))
                    {
                        UIHelper.ShowItemObtain(itemCfgId, 1);
                    }
                    else
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeNoHaveRoomCapacity);
                    }
                    return;
                }
            }
            //检查功能解锁
            else if (mCfg.Type == (int)FurnitureShopType.Function)
            {
                bool isUnlock = UIHelper.IsUnlock((FunctionType)mCfg.FunctionID);
                if (!isUnlock)
                {
                    return;
                }
            }
            else
            {
                // 不限制数量家具（膜）、自定义摆放数量的家具，需要先装饰页面买了才有
                if (mCfg.NumMax == 0 && furnitureMeta.GetFurnitureCount(mCfg.ID) <= 0)
                {
                    UISkinPreviewData data = new UISkinPreviewData();
                    data.cfgId = mCfg.ID;
                    data.useType = ItemUseEffect.EffectTypeFurniture;
                    WndMgr.Show<UISkinPreview>(data);
                    return;
                }
            }


            // When FurnitureMeta returns an existing furniture here, the cap check is skipped and
            // that furniture's ID is passed to the preview instead of -1. For example, with no
            // existing furniture, NumMax 2 and 2 occupied gives the placement-limit error, while
            // NumMax 0 pops SourceDesc.
            alteria.Furniture furniture = furnitureMeta.GetFurnitureWithHighLevel(mCfg.ID, false);
            // 是否超过家具放置上限
            if (furniture == null && mCfg.NumMax >= 0 && furnitureMeta.GetFurnitureOccupyCount(mCfg.ID, true) >= mCfg.NumMax)
            {
                if (mCfg.NumMax == 0)
                {
                    UIHelper.PopTips(mCfg.SourceDesc);
                }
                else
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodePlacementLimit);
                }
                return;
            }

            //新手引导 指定放置
            if (pointerEventData is CustomPointerEventData customPointerEvent)
            {
                // A guide click carries GuideCustomData in its pointer data. With guide extra 8,
                // the furniture is created at once with its current decorate skin, then the shop
                // and build mode are closed, skipping the preview.
                bool isGuide = ((GuideCustomData)customPointerEvent.CustomData).isGuide;
                int guideExtraId = ((GuideCustomData)customPointerEvent.CustomData).guideExtra;
                if (isGuide)
                {
                    if (guideExtraId == 8) // 巨石引导
                    {
                        int skinId = furnitureMeta.GetFurnitureDecorateSkinId(mCfg.ID);
                        BuildManager.CreateByCfgID(mCfg.ID, skinId);
                        WndMgr.Hide<FurnitureShop>();
                        BuildManager.ExitModel();
                        return;
                    }
                }
            }

            // The preview load is tied to the cell's GameObject through UniTask's destroy token,
            // so destroying the cell cancels the load.
            int decorateSkinId = furnitureMeta.GetFurnitureDecorateSkinId(mCfg.ID);
            CreateFurniture(furniture, decorateSkinId, mGo.GetCancellationTokenOnDestroy()).Forget();
        }

        /// <summary>
        /// Loads a preview piece for mCfg with the given decorate skin, passing the existing
        /// furniture's ID or -1. It then closes the shop, switches to placement mode and makes the
        /// preview BuildManager's selected piece. These last steps run only after the await
        /// completes, and nothing happens at all if no BuildManager instance exists.
        /// </summary>
        async UniTaskVoid CreateFurniture(alteria.Furniture furniture, int decorateSkinId, CancellationToken token = default)
        {
            if (BuildManager.I == null)
            {
                return;
            }

            var pieceManger = BuildManager.I.GetManager<EasyBuildSystem.Features.PieceManager>();
            EasyBuildSystem.Features.PieceBehaviour preview;
            //需要转储
            if (furniture != null)
            {
                preview = await pieceManger.CreatePreviewPrefab(mCfg.ID, decorateSkinId, furniture.ID, token);
            }
            else
            {
                preview = await pieceManger.CreatePreviewPrefab(mCfg.ID, decorateSkinId, -1, token);
            }

            //关闭界面，进入放置模式
            WndMgr.Hide<FurnitureShop>();
            BuildManager.ChangeBuildMode(EasyBuildSystem.Features.BuildMode.Placement);
            BuildManager.SelectedPiece = preview;
        }

        /// <summary>
        /// The skin's level limit goes through CheckLevelLimit and CheckErrorCode. A RestrictBuy
        /// skin that is not yet unlocked opens the preview window instead. Otherwise skin editing
        /// starts for the skin's type and ID, and the FurnitureDdecoration window is hidden.
        /// </summary>
        void OnClickSkin(GameObject arg0, PointerEventData pointerEventData)
        {
            var cfg = CFurnitureSkin.I(mSkinCfg.ID);

            if (cfg == null)
            {
                return;
            }

            if (!UIHelper.CheckErrorCode(G.Player.GetMeta<BasicMeta>().CheckLevelLimit(cfg.Level)))
            {
                return;
            }
            // 检查是否有购买皮肤
            if (cfg.RestrictBuy && !G.Player.GetMeta<FurnitureMeta>().IsSkinUnLock(mSkinCfg.ID))
            {
                UISkinPreviewData data = new UISkinPreviewData();
                data.cfgId = mSkinCfg.ID;
                data.useType = ItemUseEffect.EffectTypeFurnitureSkin;
                WndMgr.Show<UISkinPreview>(data);

                return;
            }


            BuildManager.I.GetManager<EasyBuildSystem.Features.BuilderSelectManager>().StartEditSkin(mSkinCfg.Type, mSkinCfg.ID);
            WndMgr.Hide<FurnitureDdecoration>();
        }
    }
}
