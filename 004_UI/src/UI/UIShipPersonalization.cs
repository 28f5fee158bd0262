/*
 * Runs the ship personalization window: the player picks a ship in the slot group, then browses
 * and applies either hull skins (tab 0) or movement-trail skins (tab 1). mSelectDic keeps one
 * selected skin id per tab. OnClickSlot seeds both entries from the ship's current data, and the
 * list cells, the preview model and the Use or Claim buttons all read back from it. Tab clicks,
 * slot clicks, skin-cell clicks and ship events each rebuild the skin list, re-mark the selection
 * or refresh the preview. Use and Claim send the selected id for the active tab to ShipMeta or to
 * the item-obtain helpers.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe(PrefabPath = "Assets/Res/UI/Prefab/Ship/UIShipPersonalization.prefab")]
    [GameCommon.Identifier(1223640481)]
    public class UIShipPersonalization : UIBase<UIShipPersonalizationData>
    {
        protected GameObject mGoUIShipAttribute;
        protected GameObject mGoShipModel;
        protected GameObject mGoUIShipSkinUnit;
        protected GameObject mGoDescArea;
        protected GameObject mGoShipSlotGroup;
        protected ModelDisplayConfig mModelDisplayConfigShipModel;
        protected GARBEZOText mGARBEZOTextShipSkinName;
        protected GARBEZOText mGARBEZOTextShipName;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectPages;
        protected TabGroupController mTabGroupControllerTabs;
        protected GameObject mBtnInfo;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnUse;
        protected GameObject mBtnBtnClaim;
        protected GameObject mBtnNameChange;
        #region  AutoAddCodeStart
        private void OnAutoLoad()
        {
            mGoUIShipAttribute = GameObject.FindByFullPath("Root/Animation/DescArea/UIShipAttribute");
            mGoShipModel = GameObject.FindByFullPath("Root/Animation/ShipModel");
            mGoUIShipSkinUnit = GameObject.FindByFullPath("Root/Animation/Content/Pages/View/Content/UIShipSkinUnit");
            mGoDescArea = GameObject.FindByFullPath("Root/Animation/DescArea");
            mGoShipSlotGroup = GameObject.FindByFullPath("Root/Animation/ShipSlotGroup");
            mModelDisplayConfigShipModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Animation/ShipModel");
            mGARBEZOTextShipSkinName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Name/ShipSkinName");
            mGARBEZOTextShipName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Top/Name/ShipName");
            mLoopVerticalScrollRectPages = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/Pages");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Content/Tabs");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/Common/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/Bottom/BtnUse", OnBtnBtnUseTrigger, out mBtnBtnUse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/Bottom/BtnClaim", OnBtnBtnClaimTrigger, out mBtnBtnClaim);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/Content/Top/Name/Change", OnBtnNameChangeTrigger, out mBtnNameChange);
        }
        #endregion //AutoAddCodeEnd
        public override bool IsInputDataRequired => false;

        /// <summary>
        /// Declaration order matters: ShowType casts the tab controller's active index straight to
        /// this enum, so tab 0 must stay the hull-skin tab and tab 1 the trail tab.
        /// </summary>
        public enum ShowTabType : int
        {
            ShipModelSkin,
            ShipMoveSkin,
        }

        private UIShipAttribute mUIShipAttribute;
        private ShipSlotGroup mSlotGroup;
        /// <summary>
        /// Maps a tab index (0 = hull skin, 1 = move trail) to the skin id selected on that tab.
        /// The refresh methods read both keys with the indexer, which throws if a key is absent. In
        /// the code shown, only OnClickSlot writes both keys, so a ship slot must be chosen before
        /// any list or preview refresh.
        /// </summary>
        private Dictionary<int, int> mSelectDic = new Dictionary<int, int>();
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIShipAttribute = new UIShipAttribute(mGoUIShipAttribute);
            mSlotGroup = WidgetContainer.AddSingle<ShipSlotGroup>(mGoShipSlotGroup);
            mSlotGroup.mOnClickSlot = OnClickSlot;
            // Binds the recycling list to the template cell; OnRefreshSkinUnit fills each visible
            // cell by index from mSkinIDs.
            LoopScrollFactory.Create<UIShipSkinUnit>(mLoopVerticalScrollRectPages, mGoUIShipSkinUnit, OnRefreshSkinUnit);
            // Any tab click rebuilds the list for the new tab and then re-runs the preview and
            // button state for that tab's stored selection.
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickSkinTab);
        }
        
        private void OnClickSkinTab(int index)
        {
            RefreshSkinList();
            RefreshSelectUI();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshTab();
            // A positive ship id passed in the open data wins. Otherwise the slot group returns to
            // PanelTabRecord.TabIndex.ShipTab, the ship OnClickSlot last recorded, so reopening
            // without an id shows the previously chosen ship.
            if (Data.shipId > 0)
            {
                mSlotGroup.SwitchTab(Data.shipId);
            }
            else
            {
                mSlotGroup.SwitchTab(PanelTabRecord.TabIndex.ShipTab);
            }
            // Forces the hull-skin tab each time the window is shown, after the ship has been
            // chosen.
            mTabGroupControllerTabs.SwitchTab(0);
        }
        
        private void RefreshTab()
        {
            mSlotGroup.Show(false, Red.RedPointType.None);
        }

        /// <summary>
        /// Skin ids for the active tab, in display order. The list's totalCount is set from its
        /// size, and cell indexes are positions in it.
        /// </summary>
        private List<int> mSkinIDs = new List<int>();
        
        private void RefreshSkinList()
        {
            // Cleared first so that switching tabs never mixes ids from both catalogs.
            mSkinIDs.Clear();
            switch (ShowType)
            {
                case ShowTabType.ShipModelSkin:
                    UIHelper.GetShowCfgListByGain(Logic.G.Player.GetMeta<Logic.ShipMeta>().IsHaveSkin, GameCommon.Cfg.CShipSkin.Instance.Configs.Keys, mSkinIDs, true);
                    break;
                case ShowTabType.ShipMoveSkin:
                    // Trail skins come from the MoveTrail group of the skin catalog. If that group
                    // is missing, mSkinIDs stays empty and the list shows zero cells.
                    var cMoveSkin = GameCommon.Cfg.CSkin.Instance.SkinType2SkinIds.GetValueOrDefault((int)alteria.eSkinType.MoveTrail,null);
                    if (cMoveSkin != null)
                    {
                        UIHelper.GetShowCfgListByGain(Logic.G.Player.GetMeta<Logic.SkinMeta>().IsUnlockSkin, cMoveSkin.Vals, mSkinIDs, true);
                    }
                    break;
            }

            // The count must be updated before RefreshCells, or cells would be requested for
            // indexes outside mSkinIDs.
            mLoopVerticalScrollRectPages.totalCount = mSkinIDs.Count;
            mLoopVerticalScrollRectPages.RefreshCells(true);
        }
        
        private void RefreshSkinSelect()
        {
            // Re-binds the visible cells with the list size unchanged. It is used when only the
            // selection or ownership changed, not the set of ids.
            mLoopVerticalScrollRectPages.RefreshCells();
        }

        private void OnRefreshSkinUnit(UIShipSkinUnit unit, int index)
        {
            // A cell is marked selected when its skin id equals the stored selection for the
            // active tab. For example, with mSelectDic[1] = 7 on the trail tab, only the cell
            // whose SkinID is 7 is highlighted.
            var select = mSelectDic[(int)ShowType];
            unit.Refresh(mSkinIDs[index], (int)ShowType, CurShipId);
            unit.SetSelect(select == unit.SkinID);
            unit.OnClick = OnClickSkinUnit;
        }
        
        private void RefreshShipInfo()
        {
            UIHelper.RefreshShipNameLabel(CurShipId, mGARBEZOTextShipName);
        }

        private void RefreshSelectUI()
        {
            switch (ShowType)
            {
                case ShowTabType.ShipModelSkin:
                    RefreshSelectWithModel();
                    break;
                case ShowTabType.ShipMoveSkin:
                    RefreshSelectWithMoveEffect();
                    break;
            }
        }

        private void RefreshSelectWithModel()
        {
            var select = mSelectDic[0];
            // Ownership picks which of Use and Claim is visible. Being already applied to the
            // current ship keeps Use visible but stops its events, so re-applying the active skin
            // is blocked.
            var isHave = Logic.G.Player.GetMeta<Logic.ShipMeta>().IsHaveSkin(select);
            var isUse = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(CurShipId).skinId == select;
            UIHelper.SetEventEnabled(mBtnBtnUse, !isUse);
            mBtnBtnUse.SetActive(isHave);
            mBtnBtnClaim.SetActive(!isHave);
            
            var cfgShipSkin = GameCommon.Cfg.CShipSkin.I(select);
            mGARBEZOTextShipSkinName.text = cfgShipSkin.Name;
            mUIShipAttribute.Refresh(cfgShipSkin.AffixInfos, false);
            // The description area is hidden when the skin has no affixes, rather than showing an
            // empty attribute panel.
            mGoDescArea.SetActive(cfgShipSkin.AffixInfos.Count > 0);

            var cfgTroop = GameCommon.Cfg.CUnitConfigTroop.I(cfgShipSkin.UnitTroopID);
            mModelDisplayConfigShipModel.DisplayKey = cfgTroop.DKPrefab;
            // Clears any trail effect left from the trail tab, so the hull preview shows the bare
            // model.
            mModelDisplayConfigShipModel.CancelAllEffect();
        }
        
        private void RefreshSelectWithMoveEffect()
        {
            var select = mSelectDic[1];
            var isHave = Logic.G.Player.GetMeta<Logic.SkinMeta>().IsUnlockSkin(select);
            // Ownership is checked on SkinMeta, but "in use" is compared against the ship's
            // moveEffectId on ShipMeta.
            var isUse = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(CurShipId).moveEffectId == select;
            UIHelper.SetEventEnabled(mBtnBtnUse,!isUse);
            mBtnBtnUse.SetActive(isHave);
            mBtnBtnClaim.SetActive(!isHave);
            
            var cfgSkin = GameCommon.Cfg.CSkin.I(select);
            mGARBEZOTextShipSkinName.text = cfgSkin.Name;
            mUIShipAttribute.Refresh(cfgSkin.AffixInfos,false);
            mGoDescArea.SetActive(cfgSkin.AffixInfos.Count > 0);

            // The trail is previewed on the hull skin chosen on tab 0 (mSelectDic[0]), not
            // necessarily the one applied to the ship. The model is reset and effects cleared
            // before the trail effect is attached at MoveEffectRoot.
            var cfgSkinModel = GameCommon.Cfg.CShipSkin.I(mSelectDic[0]);
            var cfgTroop = GameCommon.Cfg.CUnitConfigTroop.I(cfgSkinModel.UnitTroopID);
            mModelDisplayConfigShipModel.DisplayKey = cfgTroop.DKPrefab;
            mModelDisplayConfigShipModel.CancelAllEffect();
            mModelDisplayConfigShipModel.CreateEffect(cfgSkin.DKPrefab,"MoveEffectRoot");
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Every handler is registered with this as owner, which is the same key
            // UnregisterEvent passes to drop them.
            GameEvent.EventMgr.I.RegisterEvent<int, string>(GameEvent.TEventType.OnShipChangeName,OnShipChangeName,this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnShipChangeSkin, OnShipChangeSkin,this);
            GameEvent.EventMgr.I.RegisterEvent<Dictionary<int,long>>(GameEvent.TEventType.OnShipSkinUnlock, OnShipSkinUnlock,this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnShipChangeMoveSkin, OnShipChangeMoveSkin,this);
        }

        /// <summary>
        /// An unlock only changes ownership, so just the cells are re-bound. The preview and the
        /// Use/Claim buttons are not refreshed here.
        /// </summary>
        private void OnShipSkinUnlock(Dictionary<int,long> obj)
        {
            RefreshSkinSelect();
        }

        private void OnShipChangeName(int arg1, string arg2)
        {
            RefreshShipInfo();
        }

        /// <summary>
        /// Applying a skin changes which cell counts as in use, so both the cells and the Use
        /// button state are refreshed.
        /// </summary>
        private void OnShipChangeSkin(int obj)
        {
            RefreshSkinSelect();
            RefreshSelectUI();
        }

        private void OnShipChangeMoveSkin(int obj)
        {
            RefreshSkinSelect();
            RefreshSelectUI();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        private ShowTabType ShowType
        {
            get
            {
                // A negative index, meaning no tab is active yet, falls back to the hull-skin tab.
                var index = mTabGroupControllerTabs.ActivaIndexGet();
                if (index >= 0)
                {
                    return (ShowTabType) index;
                }

                return ShowTabType.ShipModelSkin;
            }
        }
        
        private void OnBtnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            // Applies the active tab's selection to the current ship; the returned code goes to
            // UIHelper.CheckErrorCode. The UI is not refreshed here; it updates when the matching
            // OnShipChange event arrives.
            var select = mSelectDic[(int)ShowType];
            switch (ShowType)
            {
                case ShowTabType.ShipModelSkin:
                    var result = Logic.G.Player.GetMeta<Logic.ShipMeta>().OnShipChangeSkin(CurShipId, select);
                    UIHelper.CheckErrorCode(result);
                    break;
                case ShowTabType.ShipMoveSkin:
                    var result2 = Logic.G.Player.GetMeta<Logic.ShipMeta>().OnShipChangeMoveSkin(CurShipId, select);
                    UIHelper.CheckErrorCode(result2);
                    break;
            }
        }

        private void OnBtnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            switch (ShowType)
            {
                case ShowTabType.ShipModelSkin:
                    var skinID = mSelectDic[0];
                    // Skins with no item entry in ShipSkinIDs do nothing on Claim.
                    if (!GameCommon.Cfg.CItem.Instance.ShipSkinIDs.TryGetValue(skinID, out var skin_ids))
                    {
                        break;
                    }

                    // Starts with the first item id and moves to the first one that has any
                    // ObtainID entries. For example, with Vals [a, b, c] where only b has obtain
                    // data, b is shown; if none has any, a is shown.
                    var needShowItemID = skin_ids.Vals[0];
                    foreach (var item in skin_ids.Vals)
                    {
                        if (GameCommon.Cfg.CItem.I(item).ObtainID.Count > 0)
                        {
                            needShowItemID = item;
                            break;
                        }
                    }

                    UIHelper.ShowItemObtain(needShowItemID);
                    break;
                case ShowTabType.ShipMoveSkin:
                    var citySkinID = mSelectDic[1];
                    // Opens the obtain view for the first item UIHelper.CanShowItemObtain accepts,
                    // if any.
                    if (GameCommon.Cfg.CItem.Instance.CitySkinIDs.TryGetValue(citySkinID, out var city_skin_ids))
                    {
                        var first_item_id = city_skin_ids.Vals[0];
                        foreach (var item in city_skin_ids.Vals)
                        {
                            if (UIHelper.CanShowItemObtain(item))
                            {
                                UIHelper.ShowItemObtain(item);
                                break;
                            }
                        }
                    }
                    // The source-description tip is shown in every case on the trail tab: with or
                    // without an item entry, and whether or not an obtain view opened.
                    UIHelper.PopTips(GameCommon.Cfg.CSkin.I(citySkinID).SourceDesc);
                    break;
            }
        }

        private void OnBtnNameChangeTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShipChangeName>(new UIShipChangeNameData{shipID = CurShipId});
        }

        private void OnClickSlot(int shipId)
        {
            // The selection is seeded from the slot group's CurShipId, and the clicked id is
            // stored in PanelTabRecord for the next OnShown. Returning early on missing ship data
            // leaves the previous selection and the whole UI unchanged.
            var shipData = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(CurShipId);
            if (shipData == null)
            {
                return;
            }
            PanelTabRecord.TabIndex.ShipTab = shipId;
            // Writes both tab keys at once, which the indexer reads in RefreshSelectWithModel,
            // RefreshSelectWithMoveEffect and the cell binder depend on.
            mSelectDic[0] = shipData.skinId;
            mSelectDic[1] = shipData.moveEffectId;
            // The list is rebuilt before the preview, since the list and the selection both depend
            // on the ship just chosen.
            RefreshSkinList();
            RefreshShipInfo();
            RefreshSelectUI();
        }

        private void OnClickSkinUnit(UIShipSkinUnit obj)
        {
            // Stores the clicked skin only for the active tab, so the other tab keeps its own
            // selection.
            mSelectDic[(int)ShowType] = obj.SkinID;
            RefreshSkinSelect();
            RefreshSelectUI();
        }

        /// <summary>
        /// The slot group owns the current ship; every ship-specific lookup in this window reads it
        /// through here.
        /// </summary>
        private int CurShipId => mSlotGroup.CurShipId;
    }
}
