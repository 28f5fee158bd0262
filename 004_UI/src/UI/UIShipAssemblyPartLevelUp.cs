/*
 * Drives a window where the player picks a ship and one of its assembly parts, then either raises
 * the part's level or, at each positive multiple of five levels, raises its star, with an option
 * to spend a protect item on the star attempt. OnLoad binds the prefab nodes and list controllers,
 * OnShown picks the ship through the slot group, and the slot and part click handlers set
 * mCurSelectPartId and call RefreshAll or RefreshSelect. RefreshSelect reads the part's level and
 * star, picks one of four layouts, and fills the attribute rows, the cost rows and either the
 * progress pips or the probability block. Upgrade requests go to ShipMeta. The resulting game
 * events, and changes to any item listed in mLinkItemIds, refresh the view again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameCommon;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipModification/UIShipAssemblyPartLevelUp.prefab","Window",UILabel.OnlySelfWnd)]
    [Identifier(2053064963)]
    public class UIShipAssemblyPartLevelUp
        : UIBase<UIShipAssemblyPartLevelUpData>, IUpdate
    {
        /// <summary>
        /// OnAutoLoad fills these node and component references from fixed paths under the prefab
        /// root, so they depend on the prefab hierarchy matching those paths exactly.
        /// </summary>
        protected GameObject mGoAttr1;
        protected GameObject mGoPartsLevel;
        protected GameObject mGoLevelUp;
        protected GameObject mGoStarUp;
        protected GameObject mGoItem;
        protected GameObject mGoFXHeroUpgrade;
        protected GameObject mGoCheckmark;
        protected GameObject mGoNotHave;
        protected GameObject mGoMaxLv;
        protected GameObject mGoTitle2;
        protected GameObject mGoTitle3;
        protected GameObject mGoUIShipAssemblyPart;
        protected GameObject mGoLevelUpTips;
        protected GameObject mGoShipSlotGroup;
        protected ModelDisplayConfig mModelDisplayConfigShipModel;
        protected GARBEZOText mGARBEZOTextShipName;
        protected ChildGroupController mChildGroupControllerPart;
        protected ChildGroupController mChildGroupControllerConsume;
        protected ChildGroupController mChildGroupControllerLevelUp;
        protected ChildGroupController mChildGroupControllerAttr;
        protected GARBEZOText mGARBEZOTextProbabilityDesc;
        protected ItemUnitView mItemUnitViewProtectItem;
        protected UIParticle mUIParticleFXHeroUpgrade;
        protected GARBEZOText mGARBEZOTextTavernLevelLimit;
        protected GARBEZOText mGARBEZOTextTotalStar;
        protected GARBEZOText mCostTitle;
        protected GARBEZOText mPartName;
        protected GARBEZOText mGARBEZOTextPartStar;
        protected GARBEZOText mGARBEZOTextNum;
        /// <summary>
        /// The mBtn fields receive, through an out parameter, the clickable objects that
        /// UIHelper.AddListener attaches the click handlers to.
        /// </summary>
        protected GameObject mBtnTips;
        protected GameObject mBtnProtectToggle;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnUpgrade;
        protected GameObject mBtnBtnStar;
        protected GameObject mBtnAddItem;

        /// <summary>
        /// Ship selector created in OnLoad; its CurShipId is the ship that every refresh reads
        /// through CurShipID.
        /// </summary>
        ShipSlotGroup mSlotGroup;

        /// <summary>
        /// Looks up every node by its full path and registers the six click handlers. OnLoad calls
        /// it first, so the fields are set before any other setup uses them.
        /// </summary>
        void OnAutoLoad()
        {
            mGoAttr1 = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/Attr/attr1");
            mGoPartsLevel = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel");
            mGoLevelUp = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/LevelUp");
            mGoStarUp = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/StarUp");
            mGoItem = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/LevelUp/Item");
            mGoFXHeroUpgrade = GameObject.FindByFullPath("Root/Animation/Bottom/FX_Hero_Upgrade");
            mGoCheckmark = GameObject.FindByFullPath(
                "Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/StarUp/Probability/ProtectToggle/Background/Checkmark");
            mGoNotHave = GameObject.FindByFullPath("Root/Animation/Bottom/NotHave");
            mGoMaxLv = GameObject.FindByFullPath("Root/Animation/Bottom/MaxLv");
            mGoTitle2 = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/Title 2");
            mGoTitle3 = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/Title 3");
            mGoUIShipAssemblyPart =
                GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/UIShipAssemblyPart");
            mGoLevelUpTips = GameObject.FindByFullPath("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/LevelUpTips");
            mGoShipSlotGroup = GameObject.FindByFullPath("Root/Animation/ShipSlotGroup");
            mModelDisplayConfigShipModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Animation/ShipModel");
            mGARBEZOTextShipName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Name/ShipName");
            mChildGroupControllerPart = GameObject.GetComponent<ChildGroupController>("Root/Animation/Part");
            mChildGroupControllerConsume =
                GameObject.GetComponent<ChildGroupController>("Root/Animation/Middle/BG_Bottom/Vertical/Consume");
            mChildGroupControllerLevelUp =
                GameObject.GetComponent<ChildGroupController>("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/LevelUp");
            mChildGroupControllerAttr =
                GameObject.GetComponent<ChildGroupController>("Root/Animation/Middle/BG_Bottom/Vertical/Attr");
            mGARBEZOTextProbabilityDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/BtnStar/ProbabilityDesc");
            mItemUnitViewProtectItem =
                GameObject.GetComponent<ItemUnitView>("Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/StarUp/ProtectItem");
            mUIParticleFXHeroUpgrade = GameObject.GetComponent<UIParticle>("Root/Animation/Bottom/FX_Hero_Upgrade");
            mGARBEZOTextTavernLevelLimit = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/NotHave/TavernLevelLimit");
            mGARBEZOTextTotalStar = GameObject.GetComponent<GARBEZOText>("Root/Animation/star/StarNum/TotalStar");
            mCostTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/BG_Bottom/Vertical/Title 2/Textlv");
            mPartName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/BG_Bottom/Vertical/Title 3/Text");
            mGARBEZOTextPartStar =
                GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/BG_Bottom/Vertical/Title 3/StarNum/PartStar");
            mGARBEZOTextNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/star/PowerNum/PowerNum");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Tips", OnBtnTipsTrigger,
                out mBtnTips);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject,
                "Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/StarUp/Probability/ProtectToggle",
                OnBtnProtectToggleTrigger, out mBtnProtectToggle);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Common/BtnClose",
                OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/BtnUpgrade",
                OnBtnBtnUpgradeTrigger, out mBtnBtnUpgrade);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/BtnStar",
                OnBtnBtnStarTrigger, out mBtnBtnStar);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject,
                "Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/StarUp/AddItem", OnBtnAddItemTrigger,
                out mBtnAddItem);
        }

        /// <summary>
        /// No input data is required, but OnShown still reads Data.shipId and falls back to the
        /// recorded ship tab when that id is not positive.
        /// </summary>
        public override bool IsInputDataRequired => false;
        /// <summary>
        /// Item ids of the cost shown right now. OnResChanged and OnStorageChanged redraw only when
        /// one of these changes. RefreshLevelUpCost and RefreshBreakUpCost rebuild the list.
        /// </summary>
        List<int> mLinkItemIds = new List<int>();

        /// <summary>
        /// One of the five progress pips in the level-up block; RefreshLevelUpInfo turns its light
        /// on or off.
        /// </summary>
        [UINodeDescribe(typeof(UIShipAssemblyPartLevelUp),
            "Root/Animation/Middle/BG_Bottom/Vertical/PartsLevel/LevelUp/Item")]
        class UILevelUpUnit : UIWidget
        {
            GameObject mGoLight;

            public UILevelUpUnit()
            {
            }

            public UILevelUpUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoLight => mGoLight;

            void OnAutoLoad()
            {
                mGoLight = mGo.FindByFullPath("BG/Light");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void RefreshLightVisible(bool visible)
            {
                mGoLight.SetActive(visible);
            }
        }

        /// <summary>
        /// Scratch maps from affix id to value for the current state and the next level or star.
        /// Each refresh clears and refills them, and RefreshAttrList removes entries from them, so
        /// their contents hold only for one refresh.
        /// </summary>
        Dictionary<int, long> tempCur = new Dictionary<int, long>();
        Dictionary<int, long> tempNext = new Dictionary<int, long>();

        /// <summary>
        /// One attribute row: the affix name, the current value, and an arrow image with the next
        /// value, which is hidden when there is no change to show.
        /// </summary>
        [UINodeDescribe(typeof(UIShipAssemblyPartLevelUp), "Root/Animation/Middle/BG_Bottom/Vertical/Attr/attr1")]
        class UIShipAssemblyAttrLevelUpUnit : UIWidget
        {
            GameObject mGoImage;
            GARBEZOText mGARBEZOTextText;
            GARBEZOText mGARBEZOTextInitial;
            GARBEZOText mGARBEZOTextUltimate;

            public UIShipAssemblyAttrLevelUpUnit()
            {
            }

            public UIShipAssemblyAttrLevelUpUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoImage => mGoImage;

            public GARBEZOText GARBEZOTextText => mGARBEZOTextText;

            public GARBEZOText GARBEZOTextInitial => mGARBEZOTextInitial;

            public GARBEZOText GARBEZOTextUltimate => mGARBEZOTextUltimate;

            void OnAutoLoad()
            {
                mGoImage = mGo.FindByFullPath("Image");
                mGARBEZOTextText = mGo.GetComponent<GARBEZOText>("Text");
                mGARBEZOTextInitial = mGo.GetComponent<GARBEZOText>("Initial");
                mGARBEZOTextUltimate = mGo.GetComponent<GARBEZOText>("Ultimate");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Fills the row from config for one level step: the part's level-up attribute at
            /// curLevel and at curLevel + 1. At or above the group's max level it passes 0 as the
            /// next value, which makes Refresh hide the arrow and the next value. GroupMaxLevels is
            /// indexed directly, so partId must be a key there.
            /// </summary>
            public void RefreshLevelUp(int partId, int curLevel)
            {
                var partCfg = CShipPartsInfo.I(partId);
                if (partCfg == null)
                {
                    return;
                }

                var curLevelUpCfg = CShipPartsLevelUp.I(Utils.ShipUtils.GetShipAssemblyLevelCfgId(partId, curLevel));

                var maxLevel = CShipPartsLevelUp.Instance.GroupMaxLevels[partId];
                if (curLevel >= maxLevel)
                {
                    Refresh(partCfg.LevelUpAttrType, curLevelUpCfg.LevelUpAttrNum, 0);
                    return;
                }

                var nextLevelUpCfg = CShipPartsLevelUp.I(Utils.ShipUtils.GetShipAssemblyLevelCfgId(partId, curLevel + 1));

                Refresh(partCfg.LevelUpAttrType, curLevelUpCfg.LevelUpAttrNum, nextLevelUpCfg.LevelUpAttrNum);
            }

            /// <summary>
            /// Shows the same data as RefreshLevelUp but writes the texts directly. It shows the
            /// next value whenever the part is below max level, even when that value equals the
            /// current one, while Refresh hides a value that has not changed.
            /// </summary>
            public void RefreshBreakLevelUp(int partId, int curLevel)
            {
                var partCfg = CShipPartsInfo.I(partId);
                if (partCfg == null)
                {
                    return;
                }

                mGARBEZOTextText.text = UIHelper.GetAffixName(partCfg.LevelUpAttrType);

                var curLevelUpCfg = CShipPartsLevelUp.I(Utils.ShipUtils.GetShipAssemblyLevelCfgId(partId, curLevel));
                mGARBEZOTextInitial.text = UIHelper.GetAffixShowVal(partCfg.LevelUpAttrType, curLevelUpCfg.LevelUpAttrNum,
                    true);

                var maxLevel = CShipPartsLevelUp.Instance.GroupMaxLevels[partId];
                if (curLevel >= maxLevel)
                {
                    mGoImage.SetActive(false);
                    mGARBEZOTextUltimate.gameObject.SetActive(false);
                    return;
                }

                mGoImage.SetActive(true);
                mGARBEZOTextUltimate.gameObject.SetActive(true);
                var nextLevelUpCfg = CShipPartsLevelUp.I(Utils.ShipUtils.GetShipAssemblyLevelCfgId(partId, curLevel + 1));
                mGARBEZOTextUltimate.text = UIHelper.GetAffixShowVal(partCfg.LevelUpAttrType, nextLevelUpCfg.LevelUpAttrNum,
                    true);
            }

            /// <summary>
            /// Shows attrId's name and current value. The arrow and next value appear only when
            /// nextVal is positive and differs from curVal; both longs are converted to float for
            /// Mathf.Approximately. For example, current 120 and next 150 shows both values, while
            /// next 0, as for a missing next entry, hides them.
            /// </summary>
            public void Refresh(int attrId, long curVal, long nextVal)
            {
                mGARBEZOTextText.text = UIHelper.GetAffixName(attrId);
                mGARBEZOTextInitial.text = UIHelper.GetAffixShowVal(attrId, curVal, true);

                if (nextVal <= 0 || UnityEngine.Mathf.Approximately(curVal, nextVal))
                {
                    mGoImage.SetActive(false);
                    mGARBEZOTextUltimate.gameObject.SetActive(false);
                    return;
                }

                mGARBEZOTextUltimate.gameObject.SetActive(true);
                mGoImage.SetActive(true);
                mGARBEZOTextUltimate.text = UIHelper.GetAffixShowVal(attrId, nextVal, true);
            }
        }

        /// <summary>
        /// Binds the nodes, creates the ship slot selector and routes its clicks to OnClickSlot,
        /// and registers row callbacks on three of the list controllers. It also creates the part
        /// widget and the rolling power number, so every Refresh method relies on OnLoad having
        /// run.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();


            mSlotGroup = (ShipSlotGroup)WidgetContainer.AddSingle<ShipSlotGroup>(mGoShipSlotGroup);
            mSlotGroup.mOnClickSlot = OnClickSlot;
            mChildGroupControllerPart.AddRefreshBarEvent<UIShipAssemblyPart>(RefreshBarAssemblyPart);
            mChildGroupControllerAttr.AddRefreshBarEvent<UIShipAssemblyAttrLevelUpUnit>(RefreshAttr);
            mChildGroupControllerLevelUp.AddRefreshBarEvent<UILevelUpUnit>(RefreshLevelInfoUnit);
            mShipAssemblyPart = new UIShipAssemblyPart(mGoUIShipAssemblyPart);
            mPower = new UITextNumberRollUnit(mGARBEZOTextNum, null);
        }

        /// <summary>
        /// Id of the part on display. OnClickSlot resets it to 1, and OnClickPartUnit changes it
        /// after the unlock check.
        /// </summary>
        int mCurSelectPartId;
        /// <summary>
        /// Whether the next star attempt spends the protect item. The checkbox toggles it, and it
        /// is cleared once a star request is accepted.
        /// </summary>
        bool mUseProtect = false;
        UIShipAssemblyPart mShipAssemblyPart;
        /// <summary>
        /// Rolling number for the ship's assembly star power; Update advances it every frame.
        /// </summary>
        UITextNumberRollUnit mPower;

        int CurShipID
        {
            get { return mSlotGroup.CurShipId; }
        }

        /// <summary>
        /// The selected part's saved data for the current ship. When none exists it returns a new
        /// ShipAssemblyPartData carrying only the part id, so callers never get null. Each read
        /// goes back to ShipMeta, so the values are current after an upgrade.
        /// </summary>
        ShipAssemblyPartData CurShipAssemblyPartData
        {
            get
            {
                var data = Logic.G.Player.GetMeta<ShipMeta>().GetShipAssemblyPartData(CurShipID, mCurSelectPartId);
                if (data == null)
                {
                    data = new ShipAssemblyPartData();
                    data.partId = mCurSelectPartId;
                }

                return data;
            }
        }

        /// <summary>
        /// Skill level derived from the total assembly stars. OnShown caches it so that
        /// CheckSkillLevelWithTips can tell when an upgrade changed it.
        /// </summary>
        int mLastShipSkillLevel = 0;

        /// <summary>
        /// Shows the slot group first, then switches it to the requested ship id if that id is
        /// positive, or to the recorded ship tab otherwise. The skill level is cached after the
        /// switch.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            RefreshTab();
            mSlotGroup.SwitchTab(Data.shipId > 0 ? Data.shipId : PanelTabRecord.TabIndex.ShipTab);

            mLastShipSkillLevel = GetCurSkillLevel();
        }

        /// <summary>
        /// Reply to a star attempt; the three ids are not read, and the view is rebuilt from
        /// current data. On success it shows a tip, stops the particle before playing it so it
        /// restarts, and checks for a new skill level. On failure it shows only a tip. Both cases
        /// refresh with smooth set so the power number rolls to its new value, then redraw the part
        /// list.
        /// </summary>
        void OnShipAssemblyUpgradeStar(int arg1, int arg2, int arg3, bool success)
        {
            if (success)
            {
                UIHelper.PopTips("Text_Ship_StarUp_Success");
                mUIParticleFXHeroUpgrade.gameObject.SetActive(true);
                mUIParticleFXHeroUpgrade.Stop();
                mUIParticleFXHeroUpgrade.Play();
                CheckSkillLevelWithTips();
            }
            else
            {
                UIHelper.PopTips("Text_Ship_StarUp_failed");
            }

            RefreshSelect(true);
            RefreshAssemblyPartList();
        }

        /// <summary>
        /// After a level upgrade, redraws the selected part and the part list from current data,
        /// and shows a tip if the skill level changed.
        /// </summary>
        void OnShipAssemblyUpgradeLevel(int arg1, int arg2, int arg3)
        {
            RefreshSelect(true);
            RefreshAssemblyPartList();
            CheckSkillLevelWithTips();
        }

        /// <summary>
        /// Redraws only when the changed resource is one of the shown costs.
        /// </summary>
        void OnResChanged(int resId, long arg2, string arg3)
        {
            if (mLinkItemIds.Contains(resId))
            {
                RefreshSelect();
            }
        }

        /// <summary>
        /// Refreshes at most once per event and stops at the first changed item that is a shown
        /// cost. For example, a set {101, 205} where only 205 is listed triggers one RefreshSelect.
        /// </summary>
        void OnStorageChanged(HashSet<int> itemids)
        {
            foreach (var itemid in itemids)
            {
                if (mLinkItemIds.Contains(itemid))
                {
                    RefreshSelect();
                    break;
                }
            }
        }

        /// <summary>
        /// Subscribes with this window as the owner, which lets UnregisterEvent drop all four
        /// handlers in one call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<int, int, int>(GameEvent.TEventType.OnShipAssemblyUpgradeLevel,
                OnShipAssemblyUpgradeLevel, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int, int, bool>(GameEvent.TEventType.OnShipAssemblyUpgradeStar,
                OnShipAssemblyUpgradeStar, this);
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged,
                this);
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Called each frame through IUpdate; it only advances the roll animation of the power
        /// number.
        /// </summary>
        public void Update(float deltaTime)
        {
            mPower?.Update(deltaTime);
        }

        /// <summary>
        /// Sets the ship name, then picks the model key through the ship's skin and that skin's
        /// troop config. None of these lookups is null-checked, so the ship id needs ship data, a
        /// skin config and a troop config.
        /// </summary>
        void RefreshShipInfo()
        {
            UIHelper.RefreshShipNameLabel(CurShipID, mGARBEZOTextShipName);
            var skinData = Logic.G.Player.GetMeta<ShipMeta>().GetShipData(CurShipID);
            var shipSkin = CShipSkin.I(skinData.skinId);
            var unitTroopCfg = CUnitConfigTroop.I(shipSkin.UnitTroopID);

            mModelDisplayConfigShipModel.DisplayKey = unitTroopCfg.DKPrefab;
        }

        /// <summary>
        /// Full redraw after the ship changes: name and model, the whole part list, then the
        /// selected part.
        /// </summary>
        void RefreshAll()
        {
            RefreshShipInfo();
            RefreshAssemblyPartList();
            RefreshSelect();
        }

        /// <summary>
        /// Picks the layout for the selected part, hiding all mode nodes first so each branch turns
        /// on only what it needs. At max star it shows only the current attributes and the max tag.
        /// If the ship level is below the part's unlock level, it shows the not-owned notice with
        /// the level-up view and no button. If the level is a positive multiple of 5 and level / 5
        /// is above the star count, it shows the star button and star-up view; for example level 10
        /// with star 1 (10 / 5 = 2 &gt; 1). Otherwise it shows the upgrade button, as for level 10
        /// with star 2, or level 7.
        /// </summary>
        void RefreshSelect(bool smooth = false)
        {
            mGoMaxLv.SetActive(false);
            mBtnBtnStar.SetActive(false);
            mBtnBtnUpgrade.SetActive(false);
            mGoNotHave.SetActive(false);
            mGoLevelUp.SetActive(false);
            mGoStarUp.SetActive(false);
            mGoLevelUpTips.SetActive(false);

            var curPartData = CurShipAssemblyPartData;
            var curPartLevel = curPartData.level;
            var curPartStar = curPartData.starLevel;

            var meta = Logic.G.Player.GetMeta<ShipMeta>();
            // Indexed directly, so the selected part id needs a max-star entry. The total stars,
            // part name and power number are updated before the mode branch.
            var maxStar = CShipPartsStarUpAttr.Instance.GroupMaxStars[mCurSelectPartId];

            var shipData = meta.GetShipData(CurShipID);
            UIHelper.SetLongText(mGARBEZOTextTotalStar, shipData.assemblyStarLevel);
            mPartName.text = CShipPartsInfo.I(mCurSelectPartId).Name;
            mPower.Set(meta.GetShipAssemblyStarPower(CurShipID), smooth);
            // This branch shows no cost and leaves mLinkItemIds with its earlier entries.
            if (curPartStar >= maxStar)
            {
                RefreshLevelUpAttr();
                mGoTitle2.SetActive(false);
                mChildGroupControllerConsume.gameObject.SetActive(false);
                mGoLevelUp.SetActive(false);
                mGoStarUp.SetActive(false);
                mGoMaxLv.SetActive(true);
                mGoLevelUpTips.SetActive(false);
                mShipAssemblyPart.Refresh(CurShipID, mCurSelectPartId, false);
                return;
            }

            mGoTitle2.SetActive(true);
            mChildGroupControllerConsume.gameObject.SetActive(true);

            //配置表达成
            var shipLevel = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(CurShipID).lv;
            var unlockShipLevel = CShipPartsInfo.I(mCurSelectPartId).UnlockShipLevel;
            if (shipLevel < unlockShipLevel)
            {
                //显示酒馆等级限制
                mGoNotHave.SetActive(true);
                mGARBEZOTextTavernLevelLimit.text =
                    LocalizationMgr.Format("Text_Ship_Level_Not_Have", unlockShipLevel);
                RefreshLevelUp();
                return;
            }

            // A level at a multiple of 5 needs a star before the next level, and level / 5 is the
            // star count that level asks for. Level 0 is excluded, so a part at level 0 is shown
            // in level-up mode.
            if (curPartLevel % 5 == 0 && curPartLevel > 0 && curPartLevel / 5 > curPartStar)
            {
                mBtnBtnStar.SetActive(true);
                RefreshBreakUp();
                return;
            }

            mBtnBtnUpgrade.SetActive(true);
            RefreshLevelUp();
        }

        /// <summary>
        /// Shows the ship selector, marking slots with the ShipStarLevelUpgrade red point type.
        /// </summary>
        void RefreshTab()
        {
            mSlotGroup.Show(false,
                Red.RedPointType.ShipStarLevelUpgrade);
        }

        /// <summary>
        /// One row per configured part id, in AllIDs order; RefreshBarAssemblyPart fills each row.
        /// </summary>
        void RefreshAssemblyPartList()
        {
            mChildGroupControllerPart.RefreshChildCount(CShipPartsInfo.Instance.AllIDs.Count);
        }

        /// <summary>
        /// Maps the row index to a part id, marks the selected part, and routes clicks to
        /// OnClickPartUnit.
        /// </summary>
        void RefreshBarAssemblyPart(int index, UIShipAssemblyPart unit)
        {
            var id = CShipPartsInfo.Instance.AllIDs[index];
            unit.Refresh(CurShipID, id, addRedPoint: true);
            unit.SetSelected(mCurSelectPartId == id);
            unit.onClick = OnClickPartUnit;
        }

        /// <summary>
        /// RefreshAttrList fills the rows of this controller through GetChildBindObject instead of
        /// through this callback.
        /// </summary>
        private void RefreshAttr(int index, UIShipAssemblyAttrLevelUpUnit unit)
        {
        }

        /// <summary>
        /// RefreshLevelUpInfo fills the pips of this controller through GetChildBindObject instead
        /// of through this callback.
        /// </summary>
        private void RefreshLevelInfoUnit(int arg1, UILevelUpUnit arg2)
        {
        }

        /// <summary>
        /// Level-up layout: shows the level-up block and its tip, sets the level cost title key,
        /// then fills the attributes, the cost and the progress pips, in that order.
        /// </summary>
        private void RefreshLevelUp()
        {
            mGoLevelUp.SetActive(true);
            mGoLevelUpTips.SetActive(true);
            mCostTitle.text = "Text_Ship_LevelUp_Consume";

            RefreshLevelUpAttr();
            RefreshLevelUpCost();
            RefreshLevelUpInfo();
        }

        /// <summary>
        /// Fills the attribute rows from cur and next. Entries that are zero in both maps are
        /// removed first, from next too, so they get no row; keys present only in next are never
        /// shown. Removal walks a copied key list because a dictionary cannot change while its Keys
        /// are being enumerated. The list is then rebuilt so that row i shows the i-th remaining
        /// key. For example, cur {A:0, B:5} with next {A:0, B:8} drops A, and one row shows B going
        /// from 5 to 8.
        /// </summary>
        void RefreshAttrList(Dictionary<int, long> cur, Dictionary<int, long> next)
        {
            var ids = cur.Keys.ToList();
            for (var i = 0; i < ids.Count; i++)
            {
                var attrId = ids[i];
                var curValue = cur.GetValueOrDefault(attrId);
                // next may be null. A missing value counts as 0, which Refresh treats as having no
                // next value.
                var nextValue = next?.GetValueOrDefault(attrId) ?? 0;
                if (curValue == 0 && nextValue == 0)
                {
                    cur.Remove(attrId);
                    next?.Remove(attrId);
                }
            }

            var count = cur.Count;
            mChildGroupControllerAttr.RefreshChildCount(count);

            ids.Clear();
            ids.AddRange(cur.Keys);
            for (var i = 0; i < count; i++)
            {
                var unit = mChildGroupControllerAttr.GetChildBindObject<UIShipAssemblyAttrLevelUpUnit>(i);
                var attrId = ids[i];
                var curValue = cur.GetValueOrDefault(attrId);
                var nextValue = next?.GetValueOrDefault(attrId) ?? 0;
                unit.Refresh(attrId, curValue, nextValue);
            }
        }

        /// <summary>
        /// Builds the current affixes from level and star, and the next-level affixes only below
        /// max level; at max level tempNext stays empty, so every row hides its next value. Both
        /// calls use the same star level, so the rows compare exactly one level step. If the part
        /// config is missing, the rows keep their previous contents.
        /// </summary>
        void RefreshLevelUpAttr()
        {
            var partData = CurShipAssemblyPartData;
            var curLevel = partData.level;

            var partId = mCurSelectPartId;
            if (CShipPartsInfo.I(partId) == null)
            {
                return;
            }

            tempCur.Clear();
            tempNext.Clear();
            Utils.ShipUtils.GetShipAssemblyAffixInfos(partId, curLevel, partData.starLevel, tempCur, false);

            var maxLevel = CShipPartsLevelUp.Instance.GroupMaxLevels[partId];
            if (curLevel < maxLevel)
            {
                Utils.ShipUtils.GetShipAssemblyAffixInfos(partId, curLevel + 1, partData.starLevel, tempNext,
                    false);
            }

            RefreshAttrList(tempCur, tempNext);
        }


        /// <summary>
        /// Cost of reaching curLevel + 1. When that config id is missing, nothing changes, and the
        /// previous cost rows and linked ids remain.
        /// </summary>
        private void RefreshLevelUpCost()
        {
            var curLevel = CurShipAssemblyPartData.level;

            var cfgId = Utils.ShipUtils.GetShipAssemblyLevelCfgId(mCurSelectPartId, curLevel + 1);
            var cfg = CShipPartsLevelUp.I(cfgId);
            if (cfg == null)
            {
                return;
            }

            ItemUnitHelper.RefreshRewardWithGroup(mChildGroupControllerConsume,
                cfg.CostItems);

            // Rebuilds the linked ids from the cost keys so that inventory changes to these items
            // redraw the view.
            mLinkItemIds.Clear();
            foreach (var kv in cfg.CostItems)
            {
                mLinkItemIds.Add(kv.Key);
            }
        }

        /// <summary>
        /// Lights one pip for each level gained since the last multiple of 5, counting from the
        /// left: level % 5 pips. For example, level 7 lights pips 0 and 1, and level 10 lights
        /// none. It then refreshes the large part widget.
        /// </summary>
        private void RefreshLevelUpInfo()
        {
            var curLevel = CurShipAssemblyPartData.level;
            mChildGroupControllerLevelUp.RefreshChildCount(5);
            var curUnitHighlightIndex = curLevel % 5; //begin with '0'
            for (var i = 0; i < 5; i++)
            {
                var visible = curUnitHighlightIndex > i;
                var unit = mChildGroupControllerLevelUp.GetChildBindObject<UILevelUpUnit>(i);
                unit.RefreshLightVisible(visible);
            }

            mShipAssemblyPart.Refresh(CurShipID, mCurSelectPartId, false);
        }

        /// <summary>
        /// Star-up layout: shows the star block, sets the star cost title key, then fills the
        /// attributes at the next star, the cost, and the probability with the protect state.
        /// </summary>
        private void RefreshBreakUp()
        {
            mGoStarUp.SetActive(true);
            mCostTitle.text = "Text_Ship_StarUp_Consume";

            RefreshBreakUpAttr();
            RefreshBreakUpCost();
            RefreshBreakUpInfo();
        }

        /// <summary>
        /// Compares the current star with star + 1 at the same level, so the rows preview what a
        /// successful star attempt adds. At max star tempNext stays empty.
        /// </summary>
        void RefreshBreakUpAttr()
        {
            var partData = CurShipAssemblyPartData;
            var curStarLevel = partData.starLevel;

            tempCur.Clear();
            tempNext.Clear();
            Utils.ShipUtils.GetShipAssemblyAffixInfos(mCurSelectPartId, partData.level, curStarLevel, tempCur, false);

            var maxStar = CShipPartsStarUpAttr.Instance.GroupMaxStars[mCurSelectPartId];
            if (curStarLevel < maxStar)
            {
                Utils.ShipUtils.GetShipAssemblyAffixInfos(mCurSelectPartId, partData.level, curStarLevel + 1, tempNext,
                    false);
            }

            RefreshAttrList(tempCur, tempNext);
        }

        /// <summary>
        /// Star costs come from CShipPartsStarUp, keyed only by the next star level and not by part
        /// id. The protect item is added to the linked ids even though it is not among the cost
        /// rows, so gaining or spending it also refreshes the view.
        /// </summary>
        private void RefreshBreakUpCost()
        {
            var curStarLevel = CurShipAssemblyPartData.starLevel;

            var nextStarCfg = CShipPartsStarUp.I(curStarLevel + 1);
            if (nextStarCfg == null)
            {
                return;
            }

            //消耗升星材料和星运符
            ItemUnitHelper.RefreshRewardWithGroup(mChildGroupControllerConsume, nextStarCfg.CostItems);

            mLinkItemIds.Clear();
            foreach (var kv in nextStarCfg.CostItems)
            {
                mLinkItemIds.Add(kv.Key);
            }

            mLinkItemIds.Add(nextStarCfg.ProtectItem);
        }

        /// <summary>
        /// With protect on, the probability text passes 10000 to GetAttrPctShowVal in place of the
        /// configured Probability and uses a different color tag; with it off, the text shows
        /// nextStarCfg.Probability. The checkmark follows mUseProtect, and the protect item view
        /// shows the required count.
        /// </summary>
        private void RefreshBreakUpInfo()
        {
            var curStarLevel = CurShipAssemblyPartData.starLevel;

            var nextStarCfg = CShipPartsStarUp.I(curStarLevel + 1);
            if (nextStarCfg == null)
            {
                return;
            }

            if (mUseProtect)
            {
                var probability = "<color=#12FD00>" + UIHelper.GetAttrPctShowVal(10000, false) + "</color>";
                mGARBEZOTextProbabilityDesc.text =
                    LocalizationMgr.Format("Text_ShipParts_Probability_StarUp", probability);
            }
            else
            {
                var probability = "<color=#F2FF00>" + UIHelper.GetAttrPctShowVal(nextStarCfg.Probability, false) +
                                  "</color>";
                mGARBEZOTextProbabilityDesc.text =
                    LocalizationMgr.Format("Text_ShipParts_Probability_StarUp", probability);
            }

            mGoCheckmark.SetActive(mUseProtect);
            mItemUnitViewProtectItem.Refresh(nextStarCfg.ProtectItem, nextStarCfg.ProtectItemNum, 0);
            mShipAssemblyPart.Refresh(CurShipID, mCurSelectPartId, false);
        }

        /// <summary>
        /// On a ship change, the selection resets to part id 1 and the whole view redraws. The
        /// index argument is not read; the ship comes from CurShipID, and nothing happens if that
        /// ship has no data.
        /// </summary>
        private void OnClickSlot(int index)
        {
            var slot = Logic.G.Player.GetMeta<ShipMeta>().GetShipData(CurShipID);
            if (slot == null)
            {
                return;
            }

            mCurSelectPartId = 1;
            RefreshAll();
        }

        /// <summary>
        /// Opens the star tips popup, anchored to the clicked node, for the current ship.
        /// </summary>
        void OnBtnTipsTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShipAssemblyPartStarTips>(new UIShipAssemblyPartStarTipsData()
            {
                rect = go.transform as RectTransform,
                arr = ArrowDir.Top,
                shipId = CurShipID
            });
        }

        /// <summary>
        /// Turning protect on needs the next star config and a storage check for enough protect
        /// items, and it switches on only when CheckErrorCode returns true. Turning it off always
        /// succeeds. Both paths redraw only the probability block.
        /// </summary>
        void OnBtnProtectToggleTrigger(GameObject go, PointerEventData data)
        {
            //选中保护符
            if (!mUseProtect)
            {
                var nextStarCfg = CShipPartsStarUp.I(CurShipAssemblyPartData.starLevel + 1);
                if (nextStarCfg == null)
                {
                    return;
                }

                var storage = Logic.G.Player.GetMeta<StorageMeta>();
                var useError =
                    storage.CheckItemEnough(nextStarCfg.ProtectItem,
                        nextStarCfg.ProtectItemNum);
                if (UIHelper.CheckErrorCode(useError))
                {
                    mUseProtect = true;
                    RefreshBreakUpInfo();
                }
            }
            else
            {
                mUseProtect = false;
                RefreshBreakUpInfo();
            }
        }

        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Sends the level request and passes the result to CheckErrorCode. The view is redrawn
        /// later by OnShipAssemblyUpgradeLevel, not here.
        /// </summary>
        void OnBtnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            var meta = Logic.G.Player.GetMeta<Logic.ShipMeta>();
            var result = meta.ReqUpgradeShipAssemblyLevel(CurShipID, mCurSelectPartId);

            UIHelper.CheckErrorCode(result);
        }

        /// <summary>
        /// Sends the star request with the current protect choice. When CheckErrorCode accepts the
        /// result, protect is cleared, and the checkmark catches up on the next RefreshBreakUpInfo.
        /// </summary>
        void OnBtnBtnStarTrigger(GameObject go, PointerEventData data)
        {
            var meta = Logic.G.Player.GetMeta<Logic.ShipMeta>();
            var result = meta.ReqUpgradeShipAssemblyStar(CurShipID, mCurSelectPartId, mUseProtect);

            if (UIHelper.CheckErrorCode(result))
            {
                mUseProtect = false;
            }
        }

        /// <summary>
        /// Opens the obtain view for the protect item named on star config 2, with a count of 1,
        /// whatever the part's current star.
        /// </summary>
        void OnBtnAddItemTrigger(GameObject go, PointerEventData data)
        {
            var nextStarCfg = CShipPartsStarUp.I(2);
            if (nextStarCfg == null)
            {
                return;
            }

            UIHelper.ShowItemObtain(nextStarCfg.ProtectItem, 1);
        }

        /// <summary>
        /// Ignores clicks on the part that is already selected. For a locked part, whose unlock
        /// level is above the ship level, it shows a tip and keeps the old selection. Otherwise it
        /// redraws the list to move the highlight, then shows the new part.
        /// </summary>
        void OnClickPartUnit(UIShipAssemblyPart unit)
        {
            if (mCurSelectPartId != unit.PartID)
            {
                var shipSlot = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(CurShipID);
                if (shipSlot == null)
                {
                    return;
                }

                var partCfg = CShipPartsInfo.I(unit.PartID);
                if (partCfg == null)
                {
                    return;
                }

                var unlockShipLevel = partCfg.UnlockShipLevel;
                if (shipSlot.lv < unlockShipLevel)
                {
                    UIHelper.PopTips(LocalizationMgr.Format("Text_Ship_Parts_Lock", unlockShipLevel));
                    return;
                }

                mCurSelectPartId = unit.PartID;
                RefreshAssemblyPartList();
                RefreshSelect();
            }
        }

        /// <summary>
        /// Shows a tip when the skill level from total assembly stars differs from the cached
        /// value, then updates the cache so the tip appears once per change.
        /// </summary>
        void CheckSkillLevelWithTips()
        {
            var curSkillLevel = GetCurSkillLevel();
            if (curSkillLevel != mLastShipSkillLevel)
            {
                mLastShipSkillLevel = curSkillLevel;
                UIHelper.PopTips("Text_ShipSkill_Next_Level_Tips");
            }
        }

        /// <summary>
        /// Converts the ship meta's total assembly star level into a skill level through ShipUtils.
        /// </summary>
        int GetCurSkillLevel()
        {
            return Utils.ShipUtils.GetShipAssemblySkillLevel(
                Logic.G.Player.GetMeta<Logic.ShipMeta>().GetTotalAssemblyStarLevel());
        }
    }
}
