/*
 * Lets the player choose how to move their city, and reports that choice back through the
 * Data.onTeleport and Data.onCancel callbacks. UICityTeleport reads Data.functionType to pick one
 * of three layouts: teleport with a scrolling target list, ship teleport, or building placement.
 * In Teleport mode it builds UITeleportTargetData rows, and the loop scroll binds them through
 * ProvideData into reused UITeleportTargetItem widgets. Each row checks item stock and union
 * conditions itself, calls the window's cancel callback, then starts the teleport helper. Storage,
 * union-member, hero and selection events keep counts, rows and the hero skill current, and some
 * of these events close the window through onCancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// The fields in the region below are bound by prefab path in OnAutoLoad, so they depend on
    /// those node paths staying as written.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Map/CityTeleport.prefab", nameof(UILayer.Window))]
    [Identifier(1863004061)]
    public class UICityTeleport : UIBase<UICityTeleportData>
    {
        #region UI Auto Generate

        protected GameObject mGoDiscount;
        protected GameObject mGoNormalCost;
        protected GameObject mGoFree;
        protected GameObject mGoTargetItemTemplate;
        protected GameObject mGoTargetList;
        protected GameObject mGoIconOpen;
        protected GameObject mGoIconClose;
        protected GameObject mGoAnimation;
        protected GameObject mGoContent;
        protected GameObject mGoTitle;

        protected GameObject mGoUIMapCoordinate;

        protected GameObject mGoUIBtnBuildCost;
        protected GameObject mGoHeroSkill;
        protected GameObject mGoUIHeroPackRecommend;

        protected GARBEZOText mTextNormalCostNum;
        protected GARBEZOImage mImageNormalCostIcon;
        protected LoopVerticalScrollRect mLoopScrollTargetList;
        protected GARBEZOText mTextTitleTeleport;

        protected GameObject mBtnCancel;
        protected GameObject mBtnTeleport;
        protected GameObject mBtnBuilding;
        protected GameObject mBtnSwitch;

        /// <summary>
        /// One row widget that the loop scroll reuses for different indices, so Refresh resets each
        /// piece of visible state it sets: the name request id, icon and avatar visibility, and the
        /// callback.
        /// </summary>
        [UINodeDescribe(typeof(UICityTeleport), "TargetList/Viewport/Content/TeleportTargetItem")]
        class UITeleportTargetItem : UIWidget
        {
            private GameObject mGoAvatar;
            private GARBEZOImage mImageIcon;
            private GARBEZOText mTextName;
            private GARBEZOImage mImageItemIcon;
            private GARBEZOText mTextNum;
            private GARBEZOImage mImageIconGrade;
            private GameObject mBtnUse;

            /// <summary>
            /// Holds the row last bound by Refresh; the use-button, head-click and storage handlers
            /// all read it.
            /// </summary>
            private UITeleportTargetData mTargetData;
            /// <summary>
            /// Set to the window's OnBeforeTargetSwitch and run just before a teleport helper is
            /// called. OnHide clears it so a hidden row keeps no reference to the window.
            /// </summary>
            private Action mOnBeforeTeleport;
            private UIPlayerAvatar mPlayerAvatar;

            public UITeleportTargetItem() { }

            public UITeleportTargetItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoAvatar => mGoAvatar;
            public GARBEZOImage ImageIcon => mImageIcon;
            public GARBEZOText TextName => mTextName;
            public GARBEZOImage ImageItemIcon => mImageItemIcon;
            public GARBEZOText TextNum => mTextNum;
            public GARBEZOImage ImageIconGrade => mImageIconGrade;
            public GameObject BtnUse => mBtnUse;

            /// <summary>
            /// Binds child nodes by path relative to the row root and hooks the use button. OnLoad
            /// calls this before creating the avatar widget, because that widget needs mGoAvatar.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoAvatar = this.mGo.FindByFullPath("UIPlayerAvatar");
                mImageIcon = this.mGo.GetComponent<GARBEZOImage>("Icon");
                mTextName = this.mGo.GetComponent<GARBEZOText>("Name");
                mImageItemIcon = this.mGo.GetComponent<GARBEZOImage>("BtnUse/cost/ItemIcon");
                mTextNum = this.mGo.GetComponent<GARBEZOText>("BtnUse/cost/TextNum");
                mImageIconGrade = this.mGo.GetComponent<GARBEZOImage>("IconGrade");
                mBtnUse = this.mGo.FindByFullPath("BtnUse");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUse, OnBtnUseTrigger);
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
                // The avatar widget is created once per row instance; Refresh then shows either it
                // or the plain icon.
                mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoAvatar);
            }

            protected override void OnShow()
            {
                // Pairs with the removal in OnHide, so repeated show and hide cycles do not stack
                // head-click handlers.
                mPlayerAvatar.OnClick += OnHeadClick;
                base.OnShow();
            }

            protected override void OnHide()
            {
                mOnBeforeTeleport = null;
                mPlayerAvatar.OnClick -= OnHeadClick;
                base.OnHide();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Each row listens for storage changes itself, so its item count updates without
                // the window rebuilding the list.
                GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Called by ProvideData whenever the scroll assigns this widget to an index.
            /// </summary>
            public void Refresh(UITeleportTargetData data, Action onBeforeTeleport)
            {
                mTargetData = data;
                mOnBeforeTeleport = onBeforeTeleport;
                // The request id is zeroed before the name is written, because the player branch
                // below can hand mTextName to ShowPlayerBasicCacheInfo to fill it.
                mTextName.AsyncReqId = 0;
                mTextName.text = mTargetData.name;
                RefreshItemNum();
                // Random, GuildTrap and GuildShip rows show a fixed icon and hide the avatar and
                // grade badge. Every other type shows the badge and then either the avatar or a
                // default image.
                switch (mTargetData.targetType)
                {
                    case UITeleportTargetData.TargetType.Random:
                    case UITeleportTargetData.TargetType.GuildTrap:
                    case UITeleportTargetData.TargetType.GuildShip:
                        mImageIconGrade.gameObject.SetActive(false);
                        mGoAvatar.SetActive(false);
                        mImageIcon.gameObject.SetActive(true);
                        if (data.targetType == UITeleportTargetData.TargetType.GuildTrap)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageIcon, "DK_icon_guild_trap_item");
                        }
                        else if (data.targetType == UITeleportTargetData.TargetType.Random)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageIcon, "DK_icon_island_transfer_3");
                        }
                        else
                        {
                            // The ship icon comes from the CUnionShipLevel entry with key 1, not
                            // from any value on the union.
                            var strDkIconByID = CUnionShipLevel.I(1).DKHead;
                            UIHelper.SetImageWithDisplayKey(mImageIcon, strDkIconByID);
                        }
                        break;
                    default:
                        mImageIconGrade.gameObject.SetActive(true);
                        if (data.targetType == UITeleportTargetData.TargetType.GuildLeader)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageIconGrade, "DK_Icon_Alliance_Class5");
                        }
                        else if (data.targetType == UITeleportTargetData.TargetType.GuildR4)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageIconGrade, "DK_Icon_Alliance_Class4");
                        }
                        // A playerID of 0 marks a placeholder row, such as the R4 entry
                        // RefreshTargetList adds when the union has no R4 members; it gets the
                        // default avatar image.
                        if (mTargetData.playerID != 0)
                        {
                            mGoAvatar.SetActive(true);
                            mImageIcon.gameObject.SetActive(false);
                            // The local player's avatar and name come from their own BasicMeta;
                            // other players are filled through the cached-info helper.
                            if (mTargetData.playerID == G.PlayerID)
                            {
                                mPlayerAvatar.Show(G.PlayerID);
                                mTextName.text = G.Player.GetMeta<BasicMeta>().Name;
                            }
                            else
                            {
                                UIHelper.ShowPlayerBasicCacheInfo(mTargetData.playerID, mTextName, mPlayerAvatar);
                            }
                        }
                        else
                        {
                            mGoAvatar.SetActive(false);
                            mImageIcon.gameObject.SetActive(true);
                            UIHelper.SetImageWithDisplayKey(mImageIcon, "DK_Img_Player_Avatar_01");
                        }
                        break;
                }
            }

            /// <summary>
            /// Random rows count the random-teleport item and all other rows count the
            /// guild-teleport item. Holding 0 gives "0/1" with the colour flag false; holding 3
            /// gives "3/1" with it true.
            /// </summary>
            private void RefreshItemNum()
            {
                var meta = G.Player.GetMeta<StorageMeta>();
                var itemId = mTargetData.targetType == UITeleportTargetData.TargetType.Random
                    ? CConstCfg.Instance.RandomTeleportItemID
                    : CConstCfg.Instance.GuildTeleportItemID;
                var num = meta.GetItemNum(itemId);
                mTextNum.text = $"{num}/{UICityTeleport.TELEPORT_ITEM_COST_NUM}";
                UIHelper.SetColorToWhiteOrRed(mTextNum, num >= UICityTeleport.TELEPORT_ITEM_COST_NUM);
            }

            private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
            {
                // Picks the item the same way RefreshItemNum does, and returns early unless that
                // item id is among the changed ids.
                var itemId = mTargetData.targetType == UITeleportTargetData.TargetType.Random
                    ? CConstCfg.Instance.RandomTeleportItemID
                    : CConstCfg.Instance.GuildTeleportItemID;
                if (!updateItemCfgIDs.Contains(itemId))
                {
                    return;
                }
                RefreshItemNum();
            }

            private void OnHeadClick()
            {
                UIHelper.ShowPlayerInfo(mTargetData.playerID);
                return;
            }

            /// <summary>
            /// A Random row needs only its item. Guild rows need a union and the guild item, then a
            /// type-specific check yields the target unit id. Failed checks either show a tip or
            /// return with no tip; a short item count always returns with no tip. The window's
            /// pre-teleport callback runs only when every check passes, right before the helper
            /// call.
            /// </summary>
            private void OnBtnUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                var storageMeta = G.Player.GetMeta<StorageMeta>();
                if (mTargetData.targetType == UITeleportTargetData.TargetType.Random)
                {
                    // If there is not enough of the random item, nothing happens and no tip is
                    // shown.
                    if (storageMeta.CheckItemEnough(CConstCfg.Instance.RandomTeleportItemID, UICityTeleport.TELEPORT_ITEM_COST_NUM))
                    {
                        mOnBeforeTeleport?.Invoke();
                        UIHelper.GoToWorldAndTeleportCityToRandomPos();
                    }
                }
                else
                {
                    var unionMeta = G.Player.GetMeta<UnionMeta>();
                    if (!unionMeta.HaveUnion)
                    {
                        UIHelper.PopTips("Text_union_not_joined_union");
                        return;
                    }

                    if (!storageMeta.CheckItemEnough(CConstCfg.Instance.GuildTeleportItemID, UICityTeleport.TELEPORT_ITEM_COST_NUM))
                    {
                        return;
                    }

                    // Every branch below that goes on to the teleport call assigns this id.
                    long targetUnitID = 0;
                    if (mTargetData.targetType == UITeleportTargetData.TargetType.GuildLeader)
                    {
                        targetUnitID = unionMeta.UnionLeaderCityID;
                    }
                    else if (mTargetData.targetType == UITeleportTargetData.TargetType.GuildR4)
                    {
                        // R4 teleport first needs its union effect unlocked. A unitID of 0 then
                        // means either no R4 exists (the placeholder row, playerID 0) or the R4's
                        // city location is not known; each case gets its own tip.
                        if (!unionMeta.IsUnlockUnionEffect((int)UnionEffect.R4Teleport))
                        {
                            UIHelper.PopTips("Text_Teleport_guild_R4_Failed_Tips");
                            return;
                        }

                        if (mTargetData.unitID == 0)
                        {
                            if (mTargetData.playerID == 0)
                            {
                                UIHelper.PopTips("Text_Guild_Not_Set_R4");
                            }
                            else
                            {
                                UIHelper.PopTips("Text_Teleport__R4_Unknow_location");
                            }

                            return;
                        }
                        else
                        {
                            targetUnitID = mTargetData.unitID;
                        }
                    }
                    else if (mTargetData.targetType == UITeleportTargetData.TargetType.GuildShip)
                    {
                        if (unionMeta.UnionShipId == 0)
                        {
                            UIHelper.PopTips("Text_Ship_not_exist");
                            return;
                        }
                        else if (!unionMeta.IsUnlockUnionEffect((int)UnionEffect.UnionShipUUIDGoToGlobal))
                        {
                            UIHelper.PopTips("Text_Ship_transport_tip1");
                            return;
                        }
                        else
                        {
                            targetUnitID = unionMeta.UnionShipId;
                        }
                    }
                    else
                    {
                        if (!unionMeta.IsTrapBuilt)
                        {
                            UIHelper.PopTips("Text_Guild_Trap_Not_Build");
                            return;
                        }
                        else if (!unionMeta.IsUnlockUnionEffect((int)UnionEffect.TrapCityUUIDGoToGlobal))
                        {
                            UIHelper.PopTips("Text_Teleport_guild_Trap_Failed_Tips");
                            return;
                        }
                        else
                        {
                            targetUnitID = unionMeta.TrapUnitID;
                        }
                    }

                    mOnBeforeTeleport?.Invoke();
                    // The guild item id is passed here, the same item the stock check above used.
                    UIHelper.GoToWorldByUnitIDAndTeleportCity(CConstCfg.Instance.GuildTeleportItemID, targetUnitID);
                }
            }
        }

        #endregion

        /// <summary>
        /// The item count that the window's teleport button and every row check against and
        /// display.
        /// </summary>
        private const int TELEPORT_ITEM_COST_NUM = 1;

        /// <summary>
        /// Backing list for the loop scroll. ProvideData indexes it directly, and its count becomes
        /// totalCount, so it must be rebuilt before the scroll is refreshed.
        /// </summary>
        private List<UITeleportTargetData> mTargetDataList = new List<UITeleportTargetData>();

        /// <summary>
        /// DOTween components under the Animation node, gathered in OnLoad and driven by
        /// SwitchTargetListVisible.
        /// </summary>
        private List<DOTweenAnimation> mAnimations;
        /// <summary>
        /// Starts true to match the initial layout. OnShown flips it back to true in Teleport mode
        /// if the player left the list collapsed.
        /// </summary>
        private bool mTargetListVisible = true;

        UIBtnGemUnlock mUIBtnBuildCost;
        UIHeroSkillUnit mUITeleportHeroSkill;
        UIHeroPackRecommend mUIHeroPackRecommend;

        /// <summary>
        /// Binds window nodes by path. Each AddListener also outputs the button object, and Refresh
        /// uses those objects to show or hide buttons.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoDiscount = GameObject.FindByFullPath("BtnList/BtnTeleport/CostBg/Discount");
            mGoNormalCost = GameObject.FindByFullPath("BtnList/BtnTeleport/CostBg/cost");
            mGoFree = GameObject.FindByFullPath("BtnList/BtnTeleport/CostBg/Free");
            mGoTargetItemTemplate = GameObject.FindByFullPath("TargetList/Viewport/Content/TeleportTargetItem");
            mGoTargetList = GameObject.FindByFullPath("TargetList");
            mGoIconOpen = GameObject.FindByFullPath("Title/BtnSwitch/IconOpen");
            mGoIconClose = GameObject.FindByFullPath("Title/BtnSwitch/IconClose");
            mGoAnimation = GameObject.FindByFullPath("Animation");
            mGoContent = GameObject.FindByFullPath("TargetList/Viewport/Content");
            mGoTitle = GameObject.FindByFullPath("Title");
            mGoUIMapCoordinate = GameObject.FindByFullPath("UIMapCoordinate");
            mGoUIBtnBuildCost = GameObject.FindByFullPath("BtnList/UIBtnBuildCost");
            mGoHeroSkill = GameObject.FindByFullPath("BtnList/UIHeroSkillUnit");
            mGoUIHeroPackRecommend = GameObject.FindByFullPath("UIHeroPackRecommend");
            mTextNormalCostNum = GameObject.GetComponent<GARBEZOText>("BtnList/BtnTeleport/CostBg/cost/title");

            mImageNormalCostIcon = GameObject.GetComponent<GARBEZOImage>("BtnList/BtnTeleport/CostBg/cost/icon");

            mLoopScrollTargetList = GameObject.GetComponent<LoopVerticalScrollRect>("TargetList");

            mTextTitleTeleport = GameObject.GetComponent<GARBEZOText>("BtnList/BtnTeleport/TitleTeleport");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnList/BtnClose", OnBtnCancelTrigger, out mBtnCancel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnList/BtnTeleport", OnBtnTeleportTrigger, out mBtnTeleport);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "BtnList/BtnBuilding", OnBtnBuildingTrigger, out mBtnBuilding);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Title/BtnSwitch", this.OnBtnSwitchTrigger, out mBtnSwitch);
        }

        #region UIBase

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The scroll builds rows from the template and calls ProvideData(item, index) to bind
            // each visible index.
            LoopScrollFactory.Create<UITeleportTargetItem>(mLoopScrollTargetList, mGoTargetItemTemplate, ProvideData);

            mAnimations = mGoAnimation.GetComponentsInChildren<DOTweenAnimation>().ToList();

            AddPartImmediately<UIMainMapCoordinate>(mGoUIMapCoordinate);

            mUIBtnBuildCost = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnBuildCost);
            mUITeleportHeroSkill = (UIHeroSkillUnit)WidgetContainer.AddSingle<UIHeroSkillUnit>(mGoHeroSkill);
            // A hero-skill click reports through onTeleport with item id 0 and the skill level id
            // instead of an item.
            mUITeleportHeroSkill.OnClickHeroSkill = OnClickHeroSkill;

            mUIHeroPackRecommend = (UIHeroPackRecommend)WidgetContainer.AddSingle<UIHeroPackRecommend>(mGoUIHeroPackRecommend);
        }

        protected override void OnShown()
        {
            base.OnShown();
            if (Data.functionType==TeleportFunctionType.Teleport)
            {
                var unionMeta = Logic.G.Player.GetMeta<UnionMeta>();
                if (unionMeta.HaveUnion)
                {
                    // Requests the R4 members; the reply arrives as OnUpdateUnionMembers, which
                    // rebuilds the list. Refresh below first renders from the members already
                    // cached.
                    unionMeta.PullUnionMembers(unionMeta.UnionID, (int)PlayerClass.R4);
                }

                // Re-expands a list the player collapsed earlier, so each Teleport opening starts
                // expanded.
                if (!mTargetListVisible)
                {
                    SwitchTargetListVisible();
                }
            }

            Refresh();
            // Shows the coordinate part for the current scene with its collect button hidden.
            ShowPart<UIMainMapCoordinate>(new UIMainMapCoordinateData()
            {
                showCollectBtn = false,
                sceneHandle = new Map.MapSceneHandle(Logic.G.CurSceneID)
            });
        }

        #endregion

        #region 事件响应

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
            // The handler for this event filters replies by union id before using them.
            GameEvent.EventMgr.I.RegisterEvent<long, Dictionary<long, UnionPlayer>, int>(GameEvent.TEventType.OnUpdateUnionMembers, OnUpdateUnionMembers, this);
            // Any change of the selected map unit closes the window through onCancel.
            GameEvent.EventMgr.I.RegisterEvent<long/* 上一个选中的unitID */, long/* 当前选中的unitID */>(GameEvent.TEventType.OnSelectUnitChange, OnSelectUnitChange, this);
            // Only UIMapUnitInfo being shown closes this window; other UI types are ignored.
            GameEvent.EventMgr.I.RegisterEvent<Type>(GameEvent.TEventTypeCCommon.ShowUI, OnShowUI, this);
            GameEvent.EventMgr.I.RegisterEvent<ErrorCode, int, long>(GameEvent.TEventType.GainHero, OnGainHero, this);
            GameEvent.EventMgr.I.RegisterEvent<Dictionary<int, long>>(GameEvent.TEventType.RefreshHeroSkinUI, OnRefreshHeroSkinUI, this);
        }

        /// <summary>
        /// Refreshes the hero skill button only on a successful gain of the hero that owns the
        /// relocation skill.
        /// </summary>
        private void OnGainHero(ErrorCode errorCode, int heroCfgId, long heroId)
        {
            if (!ErrCodeCommon.ErrCodeSuccess.Equals(errorCode))
            {
                return;
            }

            int teleportHeroCfgId = HeroUtils.GetHeroCfgIDBySkillID(CConstCfg.Instance.HeroSkillRelocation);
            if (!HeroUtils.IsSameHero(teleportHeroCfgId, heroCfgId))
            {
                return;
            }

            RefreshHeroSkill();
        }

        /// <summary>
        /// Refreshes the hero skill button when any unlocked skin key belongs to the hero that owns
        /// the relocation skill.
        /// </summary>
        private void OnRefreshHeroSkinUI(Dictionary<int, long> unlockSkins)
        {
            int relocationSkillHeroCfgId = HeroUtils.GetHeroCfgIDBySkillID(CConstCfg.Instance.HeroSkillRelocation);
            if (unlockSkins.Keys.Any(k => HeroUtils.GetHeroCfgIDBySkinID(k) == relocationSkillHeroCfgId))
            {
                RefreshHeroSkill();
            }
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Drops every registration made with this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion


        /// <summary>
        /// Hides all optional parts first, then re-enables those for the current functionType, so
        /// reopening in another mode leaves nothing from the last one. Teleport shows the button,
        /// title, target list, item cost and pack recommendation; TeleportShip shows the button and
        /// cost only; Building shows the plain building button when buildingExtraInfo is null,
        /// otherwise the cost button.
        /// </summary>
        private void Refresh()
        {
            mBtnBuilding.SetActive(false);
            mGoTitle.SetActive(false);
            mGoTargetList.SetActive(false);
            mBtnTeleport.SetActive(false);
            mUIBtnBuildCost.Hide();
            mUIHeroPackRecommend.Hide();
            // Called before the switch because RefreshHeroSkill hides the skill button itself in
            // any mode but Teleport.
            RefreshHeroSkill();
            switch (Data.functionType)
            {
                case TeleportFunctionType.Teleport:
                    mBtnTeleport.SetActive(true);
                    mGoTitle.SetActive(true);
                    mGoTargetList.SetActive(true);
                    mTextTitleTeleport.text = "Text_Map_Btn_8";
                    RefreshTargetList(G.Player.GetMeta<UnionMeta>().UnionMembers);
                    RefreshItemInfo();

                    mUIHeroPackRecommend.Show(3);
                    break;
                case TeleportFunctionType.TeleportShip:
                    mBtnTeleport.SetActive(true);
                    mTextTitleTeleport.text = "Text_Btn_Flagshio_transport";
                    RefreshItemInfo();
                    break;
                case TeleportFunctionType.Building:
                    if (Data.buildingExtraInfo == null)
                    {
                        mBtnBuilding.SetActive(true);
                    }
                    else
                    {
                        mUIBtnBuildCost.Show(Data.buildingExtraInfo.costItemCfgID, Data.buildingExtraInfo.costNum, OnBtnBtnBuildCostTrigger);
                    }
                    break;
                // An unsupported type logs an error and returns before the top resource bar is
                // configured.
                default:
                    D.I?.ErrorFormat("不支持功能类型{0}", Data.functionType);
                    return;
            }

            // The top resource bar gets the teleport item and the building cost item, skipping ids
            // of 0 or below. For example, teleportItemCfgID 0 with no building info gives an empty
            // set; the set also collapses the case where both ids are equal.
            var iconIDs = new HashSet<int>();
            if (Data.teleportItemCfgID > 0)
            {
                iconIDs.Add(Data.teleportItemCfgID);
            }

            if (Data.buildingExtraInfo != null && Data.buildingExtraInfo.costItemCfgID > 0)
            {
                iconIDs.Add(Data.buildingExtraInfo.costItemCfgID);
            }

            GetComponent<UITopResourceActiveConfig>()?.SetResIDsAndTryShow(iconIDs);
        }

        /// <summary>
        /// Uses the window's own Data.teleportItemCfgID, while rows use fixed config item ids. The
        /// count goes through ThreeDigitsCommaSeparated and is coloured by whether it meets the
        /// cost; the icon is set only when an item config exists.
        /// </summary>
        private void RefreshItemInfo()
        {
            var meta = G.Player.GetMeta<StorageMeta>();
            var itemId = Data.teleportItemCfgID;
            var num = meta.GetItemNum(itemId);
            mTextNormalCostNum.text = $"{UIHelper.ThreeDigitsCommaSeparated(num)}/{UICityTeleport.TELEPORT_ITEM_COST_NUM}";
            UIHelper.SetColorToWhiteOrRed(mTextNormalCostNum, num >= UICityTeleport.TELEPORT_ITEM_COST_NUM);
            var itemCfg = CItem.I(itemId);
            if (itemCfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImageNormalCostIcon, itemCfg.DKIcon);
            }
        }

        /// <summary>
        /// The guard matters because member updates can arrive while the window is in another mode.
        /// Rows are added in a fixed order: trap, ship, leader, R4 rows, random. The leader's name
        /// falls back to a text key when the leader is missing from members.
        /// </summary>
        private void RefreshTargetList(Dictionary<long, UnionPlayer> members)
        {
            if (Data == null || Data.functionType != TeleportFunctionType.Teleport)
            {
                return;
            }

            mTargetDataList.Clear();
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var leader = members.GetValueOrDefault(unionMeta.UnionLeaderID);
            // Only R4 members are kept, so the sort's first branch always applies and orders by
            // applyTs ascending. R4 members with applyTs 50 and 20 give six rows: trap, ship,
            // leader, R4(20), R4(50), random.
            var teleportTargetList = members.Values.Where(m => m.classCfgID == (int)PlayerClass.R4).ToList();
            teleportTargetList.Sort((a, b) =>
            {
                if (a.classCfgID == b.classCfgID)
                {
                    return a.applyTs.CompareTo(b.applyTs);
                }

                return b.classCfgID.CompareTo(a.classCfgID);
            });
            mTargetDataList.Add(new UITeleportTargetData()
            {
                targetType = UITeleportTargetData.TargetType.GuildTrap,
                name = "Text_Teleport_guild_Trap_desc"
            });
            mTargetDataList.Add(new UITeleportTargetData()
            {
                targetType = UITeleportTargetData.TargetType.GuildShip,
                name = "Text_Teleport_guild_Ship_desc",
            });
            mTargetDataList.Add(new UITeleportTargetData()
            {
                targetType = UITeleportTargetData.TargetType.GuildLeader,
                name = leader?.name ?? "Text_Teleport_guild_desc",
                playerID = unionMeta.UnionLeaderID,
                unitID = unionMeta.UnionLeaderCityID
            });
            // With no R4, one placeholder with both ids 0 keeps an R4 slot, giving five rows; its
            // click shows the "not set" tip.
            if (teleportTargetList.Count == 0)
            {
                mTargetDataList.Add(new UITeleportTargetData()
                {
                    targetType = UITeleportTargetData.TargetType.GuildR4,
                    name = "Text_Teleport_guild_R4_desc",
                    playerID = 0,
                    unitID = 0,
                });
            }
            else
            {
                var earliestR4 = teleportTargetList;
                foreach (var target in earliestR4)
                {
                    mTargetDataList.Add(new UITeleportTargetData()
                    {
                        targetType = UITeleportTargetData.TargetType.GuildR4,
                        name = target.name,
                        playerID = target.playerID,
                        unitID = target.cityID,
                    });
                }
            }

            mTargetDataList.Add(new UITeleportTargetData()
            {
                targetType = UITeleportTargetData.TargetType.Random,
                name = "Text_Teleport_random_desc"

            });

            // Sets the count before RefreshCells(true) so the visible rows are rebound against the
            // new list.
            mLoopScrollTargetList.totalCount = mTargetDataList.Count;
            mLoopScrollTargetList.RefreshCells(true);
        }

        private void ProvideData(UITeleportTargetItem item, int index)
        {
            var targetData = mTargetDataList[index];
            item.Refresh(targetData, OnBeforeTargetSwitch);
        }

        /// <summary>
        /// Rows call this just before teleporting, so the window's cancel callback runs first.
        /// </summary>
        private void OnBeforeTargetSwitch()
        {
            Data.onCancel?.Invoke();
        }

        /// <summary>
        /// The window's cost line updates only when its own teleport item changed.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if (updateItemCfgIDs.Contains(Data.teleportItemCfgID))
            {
                RefreshItemInfo();
            }
        }

        /// <summary>
        /// Ignores member replies when the player has no union or when they belong to another
        /// union.
        /// </summary>
        private void OnUpdateUnionMembers(long unionID, Dictionary<long, UnionPlayer> members, int maxNum)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                return;
            }

            if (unionID != unionMeta.UnionID)
            {
                return;
            }

            RefreshTargetList(members);
        }

        /// <summary>
        /// Hidden outside Teleport mode; in Teleport mode it is rebuilt from the relocation skill
        /// config on every call.
        /// </summary>
        private void RefreshHeroSkill()
        {
            if (Data.functionType != TeleportFunctionType.Teleport)
            {
                mUITeleportHeroSkill.Hide();
                return;
            }

            mUITeleportHeroSkill.RefreshSkillByInfoID(CConstCfg.Instance.HeroSkillRelocation);
        }

        private void OnSelectUnitChange(long lastUnitID, long newUnitID)
        {
            Data.onCancel?.Invoke();
        }

        private void OnShowUI(Type uiType)
        {
            if (uiType == typeof(UIMapUnitInfo))
            {
                Data.onCancel?.Invoke();
            }
        }

        private void OnBtnCancelTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Data.onCancel?.Invoke();
        }

        /// <summary>
        /// With too few items the click returns silently. Otherwise onTeleport gets the item id and
        /// a skill id of 0, the reverse of the hero-skill path.
        /// </summary>
        private void OnBtnTeleportTrigger(GameObject go, PointerEventData data)
        {
            if (!G.Player.GetMeta<StorageMeta>()
                .CheckItemEnough(Data.teleportItemCfgID, TELEPORT_ITEM_COST_NUM))
            {
                return;
            }

            Data.onTeleport?.Invoke(Data.teleportItemCfgID, 0);
        }

        /// <summary>
        /// The building button and the building cost button call onTeleport without any stock check
        /// here.
        /// </summary>
        private void OnBtnBuildingTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Data.onTeleport?.Invoke(Data.teleportItemCfgID, 0);
        }

        private void OnBtnBtnBuildCostTrigger()
        {
            Data.onTeleport?.Invoke(Data.teleportItemCfgID, 0);
        }

        private void OnClickHeroSkill(UIHeroSkillUnit unit)
        {
            Data.onTeleport?.Invoke(0, unit.SkillLevelId);
        }

        private void OnBtnSwitchTrigger(GameObject go, PointerEventData data)
        {
            SwitchTargetListVisible();
        }

        /// <summary>
        /// While the flag is true each tween is recreated and restarted forward; otherwise it plays
        /// backwards. The flag then flips, and afterwards IconOpen is shown only when the list is
        /// hidden and IconClose only when it is visible.
        /// </summary>
        private void SwitchTargetListVisible()
        {
            mAnimations?.ForEach(anim =>
            {
                anim.CreateTween();
                if (mTargetListVisible)
                {
                    anim.DORestart();
                    return;
                }

                anim.DOPlayBackwards();
            });

            mTargetListVisible = !mTargetListVisible;

            mGoIconOpen.SetActive(!mTargetListVisible);
            mGoIconClose.SetActive(mTargetListVisible);
        }
    }
}
