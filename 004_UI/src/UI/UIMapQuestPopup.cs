/*
 * Shows a popup for a gathering point on the map and lets the player explore it, attack the troop
 * gathering there, share it to chat or mark it. OnLoad binds child objects by fixed paths and
 * wraps three sub-widgets. OnShown calls Refresh, which finds the unit by Data.unitID, reads its
 * gathering config, fills the labels and calls RefreshButton to pick which action buttons appear.
 * Click handlers read the same Data fields to open the troop-creation or map-mark windows. Events
 * refresh the popup when a quest unlocks and close it when a matching troop is created.
 */
using GARBEZO.UI;
using Logic;
using Map;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using UnityEngine;
using UnityEngine.EventSystems;
using alteria;
using DG.Tweening;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine.UI;
using Extend;

namespace UI
{
    /// <summary>
    /// Everything the popup shows or sends comes from Data: unitID, resIndex, unityTypeID, unitType
    /// and pos.
    /// </summary>
    [Identifier(-468567579)]
    [UIDescribe("Assets/Res/UI/Prefab/Quest/UIMapQuestPopup.prefab", "Window")]
    public class UIMapQuestPopup : UIBase<UIMapQuestPopupData>
    {
        /// <summary>
        /// These references are resolved once in OnAutoLoad from fixed child paths, so the path
        /// strings must match the prefab hierarchy.
        /// </summary>
        protected GameObject mGoArrow;
        protected GameObject mGoIcon;
        protected GameObject mGoUIBtnExplore;
        protected GameObject mGoUIBtnGoldUnlock;
        protected GameObject mGoUIBtnGemUnlock;
        /// <summary>
        /// Despite its name, this holds the Root/Reward container; the clickable reward button is
        /// stored in mBtnPowerRewardBtn.
        /// </summary>
        protected GameObject mPowerRewardBtn;
        protected GameObject mGoUIBtnAttack;
        protected GameObject mGoTips;
        protected GameObject mGoMaxLoad;
        protected GameObject mGoUIHeroPackRecommend;
        protected GameObject mGoPropNumShow;
        protected GARBEZOText mGARBEZOTextTxtName;
        protected GARBEZOImage mGARBEZOImageIcon;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected ItemUnitView mItemUnitViewResource;
        protected GARBEZOText mGARBEZOTextPower;
        protected GARBEZOText mTextLoad;
        protected GARBEZOText mGARBEZOTextPropNumShowNum;
        /// <summary>
        /// Filled through the out parameter of UIHelper.AddListener, so each one is the object that
        /// receives the matching click handler; RefreshButton toggles mBtnUIBtnExplore and
        /// mBtnBtnCollect through these.
        /// </summary>
        protected GameObject mBtnUIBtnExplore;
        protected GameObject mBtnShare;
        protected GameObject mBtnPowerRewardBtn;
        protected GameObject mBtnAttack;
        protected GameObject mBtnBtnCollect;
        
        /// <summary>
        /// Wraps mGoUIBtnGoldUnlock in OnLoad; this class only ever calls Hide on it and on
        /// mBtnGemUnlock.
        /// </summary>
        private UIBtnGoldUnlock mBtnGoldUnlock;
        
        private UIBtnGemUnlock mBtnGemUnlock;
        
        /// <summary>
        /// Hidden at the start of every Refresh and shown with 5 only after a config is found, so
        /// an unknown unit leaves it hidden.
        /// </summary>
        private UIHeroPackRecommend mUIHeroPackRecommend;
        /// <summary>
        /// Must run before any field is read; OnLoad calls it first.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoArrow = GameObject.FindByFullPath("Root/BG/Arrow");
            mGoIcon = GameObject.FindByFullPath("Root/Top/Icon");
            mGoUIBtnExplore = GameObject.FindByFullPath("Root/Btns/UIBtnExplore");
            mGoUIBtnGoldUnlock = GameObject.FindByFullPath("Root/Btns/UIBtnGoldUnlock");
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Btns/UIBtnGemUnlock");
            mPowerRewardBtn = GameObject.FindByFullPath("Root/Reward");
            mGoUIBtnAttack = GameObject.FindByFullPath("Root/Btns/UIBtnAttack");
            mGoTips = GameObject.FindByFullPath("Root/Tips");
            mGoMaxLoad = GameObject.FindByFullPath("Root/Info/MaxLoad");
            mGoUIHeroPackRecommend = GameObject.FindByFullPath("Root/UIHeroPackRecommend");
            mGoPropNumShow = GameObject.FindByFullPath("Root/Reward/PropNumShow");
            mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZOText>("Root/Top/TxtName");
            mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/Top/Icon");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/TxtDesc");
            mItemUnitViewResource = GameObject.GetComponent<ItemUnitView>("Root/Reward/Resource");
            mGARBEZOTextPower = GameObject.GetComponent<GARBEZOText>("Root/Info/Power/Power");
            mTextLoad = GameObject.GetComponent<GARBEZOText>("Root/Info/MaxLoad/Power");
            mGARBEZOTextPropNumShowNum = GameObject.GetComponent<GARBEZOText>("Root/Reward/PropNumShow/PropNumShowNum");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btns/UIBtnExplore", OnBtnUIBtnExploreTrigger, out mBtnUIBtnExplore);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Top/BtnShare", OnBtnShareTrigger, out mBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Reward/PowerRewardBtn", OnBtnPowerRewardBtnTrigger, out mBtnPowerRewardBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btns/UIBtnAttack", OnBtnAttackTrigger, out mBtnAttack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Top/BtnCollect", OnBtnBtnCollectTrigger, out mBtnBtnCollect);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Depends on the GameObjects found in OnAutoLoad, so these lines must stay after that
            // call.
            mBtnGoldUnlock = (UIBtnGoldUnlock)WidgetContainer.AddSingle<UIBtnGoldUnlock>(mGoUIBtnGoldUnlock);
            mBtnGemUnlock = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGemUnlock);
            mUIHeroPackRecommend = (UIHeroPackRecommend)WidgetContainer.AddSingle<UIHeroPackRecommend>(mGoUIHeroPackRecommend);
        }

        /// <summary>
        /// Rebuilds the whole popup from the unit's current state each time the window is shown.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // An unlock refreshes the popup, and creating a troop may close it.
            GameEvent.EventMgr.I.RegisterEvent<IReadOnlyList<int>>(GameEvent.TEventType.OnExploreUnlockQuest, OnExploreUnlockQuest, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnCreateTroop, OnCreateTroop, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Passes this, the same owner given to each RegisterEvent call, so both handlers are
            // dropped together.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }


        protected override void OnHidden()
        {
            base.OnHidden();
            mBtnGoldUnlock.Hide();
            mBtnGemUnlock.Hide();
        }
        
        private void Refresh()
        {
            mUIHeroPackRecommend.Hide();
            // A null CurScene yields a null unit through ?., and the early return leaves the
            // labels from the last successful refresh.
            Map.Unit unit = Logic.G.CurScene?.GetSystem<UnitSystem>().GetUnit(Data.unitID);
            if (unit == null)
            {
                return; // Return if the unit is null
            }
            CGatheringCfg config;
            // The config is looked up by the live unit's TypeID here, while
            // OnBtnUIBtnExploreTrigger uses Data.unityTypeID.
            var gatheringConfig = GatheringCircleConfig.I(unit.TypeID);
            if (gatheringConfig == null || (config = gatheringConfig.GatheringCfg) == null)
            {
                return; // Return if the unit configuration is not found
            }
            // Transfer data to UI.
            mGARBEZOTextPower.text = UIHelper.ExchangeValue(config.MinWeight);
            mTextLoad.text = UIHelper.ExchangeValue(config.GatherMax);
            mItemUnitViewResource.Refresh(config.TargetItem, 1);
            RefreshButton(config); // Refresh the buttons accordingly.
            
            mGARBEZOTextTxtName.text = config.Name;
            mGARBEZOTextTxtDesc.text = config.Desc;
            mUIHeroPackRecommend.Show(5);

            
            // The row is shown only when the coefficient is above zero, but its text is written in
            // every case.
            var propCoefficient = G.Player.GetMeta<NumericMeta>().NumericData.ExploreNumUpCoefficient;
            mGoPropNumShow.SetActive( propCoefficient > 0);
            mGARBEZOTextPropNumShowNum.text = LocalizationMgr.Format("Text_Collect_Num_Prop_Num",UIHelper.FormatPercentage(propCoefficient, 0));
            
            
        }
        
        /// <summary>
        /// Every button starts hidden, then the unit's state turns some on. With no ExploreComp
        /// only Collect can show. While the point is protected, Explore shows if HasFreeGather
        /// holds, otherwise Tips shows, and both stay hidden while crossing. When it is not
        /// protected, there are three cases. With no gathering troop, Explore shows. With an own or
        /// same-union troop, Explore shows. With any other troop, Attack shows, and this even
        /// happens while crossing.
        /// </summary>
        private void RefreshButton(CGatheringCfg config)
        {
            mBtnUIBtnExplore.SetActive(false);
            mGoUIBtnAttack.SetActive(false);
            mBtnGoldUnlock.Hide();
            mBtnGemUnlock.Hide();
            // Collect depends only on the MapMark unlock and ignores the unit's state.
            mBtnBtnCollect.SetActive(UIHelper.IsUnlock(FunctionType.MapMark, false));
            mGoTips.SetActive(false);
            // CurScene is not null-checked here because Refresh only calls this after it has found
            // the unit through the same scene.
            ExploreComp exploreComp = Logic.G.CurScene.GetSystem<UnitSystem>().GetUnit(Data.unitID)?.GetComponent<ExploreComp>();
            bool isWorld = Logic.G.Player.GetMeta<SceneMeta>().IsCrossing;
            if (exploreComp == null)
            {
                return;
            }

            if (exploreComp.InProtect)
            {
                var gather = exploreComp.HasFreeGather(Data.resIndex);
                mBtnUIBtnExplore.SetActive(gather && !isWorld);
                mGoTips.SetActive(!gather && !isWorld);
            }
            else
            {
                // If no troop with this ID is found in the scene, troopComp is null and the slot
                // is treated as free to explore.
                long gatheringTroopID = exploreComp.GetGatherTroopID(Data.resIndex);
                var troopComp = G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(gatheringTroopID)?.GetComponent<TroopComp>();
                if (troopComp == null)
                {
                    mBtnUIBtnExplore.SetActive(!isWorld);
                    return;
                }
                // A union ID of 0 counts as no union. For example, a troop with union 0 owned by
                // another player, seen by a player who is also in union 0, is not an ally, so
                // Attack shows.
                bool isSameUnion = troopComp.UnionID == G.Player.GetMeta<UnionMeta>().UnionID && troopComp.UnionID != 0;
                bool isEnemyTroop = troopComp.PlayerID != G.PlayerID &&  !isSameUnion;
                mGoUIBtnAttack.SetActive(isEnemyTroop);
                mBtnUIBtnExplore.SetActive(!isEnemyTroop && !isWorld);
            }
        }
        
        private void OnBtnUIBtnExploreTrigger(GameObject go, PointerEventData data)
        {
            // Each guard below returns silently, so a blocked click leaves the popup open with no
            // window opened.
            if (!UIHelper.IsUnlock(FunctionType.Adventure)) return;
            CGatheringCfg config;
            var gatheringConfig = GatheringCircleConfig.I(Data.unityTypeID);
            if (gatheringConfig == null || (config = gatheringConfig.GatheringCfg) == null)
            {
                return; // Return if the unit configuration is not found
            }
            
            if (!TroopUnitHelper.CheckTroopQueue())
            {
                return;
            }
            Map.Unit unit = Logic.G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(Data.unitID);
            if (unit == null)
            {
                return;
            }
            // The target carries the unit's MailBox, and the troop panel opens only if
            // CheckErrorCode accepts the unlock check.
            ErrorCode gathering = Logic.G.Player.GetMeta<ExploreMeta>().CheckGatheringUnlocked(config.ID);
            
            TargetInfoData targetData = new TargetInfoData
            {
                unitType = Data.unitType,
                typeID = Data.unityTypeID,
                unitID = Data.unitID,
                resIndex = Data.resIndex,
                mailbox = unit.MailBox
            };
            if (UIHelper.CheckErrorCode(gathering))
            {
                // The battle type selector is hidden for this path; OpenCreateTroopPanel leaves it
                // at its default.
                UIData uiData = new UIMapCreateTroopData()
                {
                    createData = new UITroopCreateDataMapUnit(targetData)
                    {
                        ShowTroopBattleType = false
                    }
                };
                WndMgr.Show<UIMapCreateTroop>(uiData);
            }
        }

        private void OnBtnAttackTrigger(GameObject go, PointerEventData data)
        {
            Map.Unit unit = Logic.G.CurScene.GetSystem<UnitSystem>().GetUnit(Data.unitID);
            if (unit == null)
            {
                return; 
            }

            // A result of 0 covers both a missing ExploreComp and a slot with no gathering troop;
            // either way no attack can start.
            long troopID = unit.GetComponent<ExploreComp>()?.GetGatherTroopID(Data.resIndex) ?? 0;
            if (troopID == 0)
            {
                return; 
            }
            if (!TroopUnitHelper.CheckTroopQueue())
            {
                return;
            }

            // If the player's own city is under protection, a confirmation comes first. Confirming
            // opens the troop panel and also closes this popup, while the unprotected path leaves
            // the popup open.
            if (Logic.G.City.GetComponent<CityComp>().InProtectStage)
            {
                UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", "Text_protect_promotion", () =>
                {
                    OpenCreateTroopPanel(troopID);
                    base.CloseSelf();
                });
            }
            else
            {
                OpenCreateTroopPanel(troopID);
            }
        }

        /// <summary>
        /// Unlike the explore path, the target gets resTroopID instead of a mailbox, which marks
        /// the gathering troop to attack.
        /// </summary>
        private void OpenCreateTroopPanel(long troopID)
        {
            // Configure deployment data to be accessed.
            TargetInfoData targetData = new TargetInfoData
            {
                unitType = Data.unitType,
                typeID = Data.unityTypeID,
                unitID = Data.unitID,
                resIndex = Data.resIndex,
                resTroopID = troopID
            };
            UIData uiData = new UIMapCreateTroopData() { createData = new UITroopCreateDataMapUnit(targetData) };
            WndMgr.Show<UIMapCreateTroop>(uiData);
        }
        
        
        /// <summary>
        /// The unlocked IDs are ignored, and every unlock triggers a full refresh.
        /// </summary>
        private void OnExploreUnlockQuest(IReadOnlyList<int> obj)
        {
            Refresh();
        }
        
        
        private void OnCreateTroop(long troopID)
        {
            // Only typeID is compared, so a new troop aimed at any unit with the same type ID
            // closes this popup, not just a troop sent to this unit.
            var troopUnit = Logic.G.Player.GetMeta<TroopMeta>().TryGetTroop(troopID);
            if (troopUnit.target.typeID == Data.unityTypeID)
            { 
                // Close panel if the troop has been created for my quest destination.
                CloseSelf();
            }
        }

        private void OnBtnShareTrigger(GameObject arg0, PointerEventData arg1)
        {
            Scene scene =  Logic.G.CurScene;
            Unit unit = scene.GetSystem<UnitSystem>().GetUnit(Data.unitID);
            if (unit == null)
            {
                return;
            }
            // The unit lookup only guards against sharing a unit that has left the scene; the
            // share itself sends just the ID and server.
            UIHelper.ShareEntityToChat(scene, Data.unitID, scene.ServerID);
        }

        private void OnBtnPowerRewardBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
			
        }

        private void OnBtnBtnCollectTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The mark popup gets resIndex as ownerID and Data.pos wrapped in a Coord, along with
            // the current scene's ID and server ID.
            UIData uiData = new UIMapMarkPopupData()
            {
                unitSummary = new UnitShortSummary()
                {
                    unitID = Data.unitID,
                    unitType = Data.unitType,
                    typeID = Data.unityTypeID,
                    ownerID = Data.resIndex,
                    position = new Coord{Pos3 = Data.pos }
                },
	            sceneID = ((Map.Entity)Logic.G.CurScene).ID,
                serverID = Logic.G.CurScene.ServerID,
			};
            WndMgr.Show<UIMapMarkPopup>(uiData);
        }
    }
}
