/*
 * Shows one troop queue slot: either an empty slot with an add button, or a troop's leader icon, a
 * state label and icon, a timer or map position, and speed-up and recall buttons that depend on
 * the state. Show stores the troop and scene handle, then ShowAdventure sets the icon and
 * RefreshTroopState builds a TroopUIShowData from the scene for RefreshState. Battle, movement,
 * exploration and rally events call RefreshTroopState again when they concern this troop, its
 * target or an awaited rally unit. A per-second update follows the position of an assisted target.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using GARBEZO.UI;
using GameCommon.Cfg;
using Map;
using Logic;
using GARBEZO;
using System.Threading;
using alteria;
using GameCommon;
using GameEvent;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Quest/UIUnlockTroopSlotItem.prefab")]
    public class UIUnlockTroopSlotItem : UIWidget
    {
        GameObject mGoTimeSlider0 = null;
        GameObject mGoTextState = null;
        GameObject mGoFillArea = null;
        GameObject mGoAdd = null;
        Slider mSliderTime = null;
        GARBEZOImage mImageItemIcon = null;
        GARBEZOText mTextTime = null;
        GARBEZOText mGARBEZOTextTextState = null;
        GARBEZOImage mGARBEZOImageSpState = null;
        GameObject mBtnItem = null;
        GameObject mBtnBtnSpeedup = null;
        GameObject mBtnBtReturn = null;
        GameObject mBtnAdd = null;
        /// <summary>
        /// Reused buffer that GenerateTroopShowData refills on every refresh instead of creating a
        /// new one.
        /// </summary>
        TroopUIShowData mShowData = new TroopUIShowData();

        MapSceneHandle mSceneHandle;
        TroopInfoData mData;
        DG.Tweening.Tweener mSliderTimeTween;
        CancellationTokenSource mCts;
        /// <summary>
        /// Unit ID whose next battle, movement or move state event triggers one more refresh; it is
        /// set only in the RallyMarching branch and cleared after that refresh or on hide.
        /// </summary>
        long? mRallyWaitUnitID;

        /// <summary>
        /// Set in the Assisance branch when the target unit type is 16; while it is true,
        /// PerSecondUpdate keeps calling UpdateTargetPosition.
        /// </summary>
        bool mNeedSecondUpdate = false;

        public UIUnlockTroopSlotItem()
        {
        }

        public UIUnlockTroopSlotItem(GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Caches child widgets by path and hooks the click handlers for the slot, speed-up, recall
        /// and add buttons.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTimeSlider0 = mGo.FindByFullPath("item/TimeSliderExplore");
            mGoTextState = mGo.FindByFullPath("item/TextState");
            mGoFillArea = mGo.FindByFullPath("item/TimeSliderExplore/Fill Area");
            mGoAdd = mGo.FindByFullPath("Add");
            mSliderTime = mGo.GetComponent<Slider>("item/TimeSliderExplore");
            mImageItemIcon = mGo.GetComponent<GARBEZOImage>("item/Icon");
            mTextTime = mGo.GetComponent<GARBEZOText>("item/TextTime");
            mGARBEZOTextTextState = mGo.GetComponent<GARBEZOText>("item/TextState");
            mGARBEZOImageSpState = mGo.GetComponent<GARBEZOImage>("item/TextState/sp_state_di/sp_state");

            mBtnItem = mGo.FindByFullPath("item");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnItem, OnBtnItemTrigger);
            mBtnBtnSpeedup = mGo.FindByFullPath("item/BtnSpeedup");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnSpeedup, OnBtnBtnSpeedupTrigger);
            mBtnBtReturn = mGo.FindByFullPath("item/BtReturn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtReturn, OnBtnBtReturnTrigger);
            mBtnAdd = mGo.FindByFullPath("Add");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnAdd, OnBtnAddTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Stops the countdown, cancels and disposes any token source, and drops the awaited rally
        /// unit.
        /// </summary>
        protected override void OnHide()
        {
            StopTime();
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }

            mRallyWaitUnitID = null;
        }

        /// <summary>
        /// A null troop marks an empty queue slot, where only the add button shows. Otherwise the
        /// item is shown and filled from the troop; index is used only in the object name.
        /// </summary>
        public void Show(TroopInfoData data, int index, MapSceneHandle sceneHandle)
        {
            mData = data;
            mSceneHandle = sceneHandle;
            if (mData == null)
            {
                mGoAdd.SetActive(true);
                mBtnItem.SetActive(false);
            }
            else
            {
                mBtnItem.SetActive(true);
                mGoAdd.SetActive(false);

                ShowAdventure(index);
            }
        }

        /// <summary>
        /// The icon is set in layers, and each later call overwrites the earlier one: hero basic
        /// info for the first hero, then the skin icon or the general head image, and last the
        /// gathering config head for a target of unit type 10.
        /// </summary>
        private void ShowAdventure(int index)
        {
            mGo.name = $"Ship_{index}";
            if (mData.heroIDs.Count > 0)
            {
                HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(mData.heroIDs[0]);
                UIHelper.SetHeroBasicInfo(heroData.cfgID, null, false, mImageItemIcon, null);
                RefreshHeroSkinIcon(heroData.DressID);
            }
            else
            {
                UIHelper.SetImageWithDisplayKey(mImageItemIcon, "DK_Img_C_H_0");
                RefreshHeroSkinIcon(0);
            }

            if (mData.target.unitType == 10)
            {
                var cfg = Extend.GatheringCircleConfig.I(mData.target.typeID);
                UIHelper.SetImageWithDisplayKey(mImageItemIcon, cfg.DKHead);
            }
            RefreshTroopState();
        }

        /// <summary>
        /// A skin ID above 0 selects that skin's icon; 0 or below falls back to the general head
        /// image from the constant config.
        /// </summary>
        private void RefreshHeroSkinIcon(int heroSkinId)
        {
            if (heroSkinId > 0)
            {
                UIHelper.SetHeroSkinBasicInfo(heroSkinId, null, false, mImageItemIcon, null);
            }
            else
            {
                UIHelper.SetImageWithDisplayKey(mImageItemIcon, CConstCfg.Instance.GeneralHeadImg);
            }
        }

        /// <summary>
        /// Rebuilds the show data for this troop ID from the current scene and redraws the state;
        /// an empty slot is skipped.
        /// </summary>
        private void RefreshTroopState()
        {
            if (mData == null)
            {
                return;
            }

            mShowData.GenerateTroopShowData(mSceneHandle, mData.ID, false);
            RefreshState(mShowData);
        }

        /// <summary>
        /// Shows the live position of the unit this troop assists, stations at or rallies to, when
        /// its target type is 16; any other target type or state leaves the text as it is.
        /// </summary>
        private void UpdateTargetPosition()
        {
            var unitSystem = mSceneHandle.Scene?.GetSystem<UnitSystem>();
            var troopComp = unitSystem?.GetUnit(mData.ID)?.GetComponent<TroopComp>();
            if (troopComp == null) return;
            if (troopComp.TargetType != 16) return;
            if (troopComp.TroopState != TroopState.Assisance &&
                troopComp.TroopState != TroopState.Station &&
                troopComp.TroopState != TroopState.RallyReady)
            {
                return;
            }

            var union = unitSystem.GetUnit(troopComp.TroopInfo.TargetUnitId);
            // The target unit is not in the scene: RefreshPosition gets no position, which only
            // shows the slider fill area.
            if (union == null)
            {
                RefreshPosition(0, null);
                return;
            }

            RefreshPosition(union.SceneID, union.Position);
        }

        /// <summary>
        /// Each state sets the label text and icon, which of the speed-up and recall buttons show,
        /// and whether the time text holds a countdown or a map position. Timed states call
        /// StartTiming before RefreshPosition with no position, so the countdown text stays. Still
        /// states call StopTime first, which clears the text that RefreshPosition then fills with
        /// the position.
        /// </summary>
        void RefreshState(TroopUIShowData showData)
        {
            switch (showData.troopState)
            {
                case TroopState.Standby:
                    mGoTextState.SetActive(false);
                    mBtnBtnSpeedup.SetActive(false);
                    mBtnBtReturn.SetActive(false);
                    StopTime();
                    RefreshPosition(showData.sceneID, showData.position);
                    break;
                case TroopState.Station:
                    mGoTextState.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_Zhuzha");
                    mGARBEZOTextTextState.text = "Text_Troop_State_1";
                    StopTime();
                    mBtnBtnSpeedup.SetActive(false);
                    mBtnBtReturn.SetActive(true);
                    RefreshPosition(showData.sceneID, showData.position);
                    break;
                case TroopState.Fighting:
                case TroopState.RallyFighting:
                    mGoTextState.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_Zhandou");
                    mGARBEZOTextTextState.text = "Text_Hero_State_4";
                    StopTime();
                    mBtnBtnSpeedup.SetActive(false);
                    mBtnBtReturn.SetActive(false);
                    RefreshPosition(showData.sceneID, showData.position);
                    break;
                case TroopState.Marching:
                    mGoTextState.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_Xingjun");
                    mGARBEZOTextTextState.text = "Text_Hero_State_3";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    mBtnBtnSpeedup.SetActive(true);
                    mBtnBtReturn.SetActive(false);
                    RefreshPosition(showData.sceneID, null);
                    break;
                case TroopState.Returning:
                    mGoTextState.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_Fanhui");
                    mGARBEZOTextTextState.text = "Text_union_status_returning";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    mBtnBtnSpeedup.SetActive(true);
                    mBtnBtReturn.SetActive(false);
                    RefreshPosition(showData.sceneID, null);
                    break;
                case TroopState.Gather:
                    mGoTextState.SetActive(true);
                    mBtnBtnSpeedup.SetActive(false);
                    mBtnBtReturn.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_caiji");
                    mGARBEZOTextTextState.text = "Text_Hero_State_6";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID, null);
                    break;
                case TroopState.RallyReady:
                    mGoTextState.SetActive(true);
                    mBtnBtnSpeedup.SetActive(false);
                    mBtnBtReturn.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_Jijie");
                    mGARBEZOTextTextState.text = "Text_union_status_rallying";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID, null);
                    break;
                case TroopState.RallyMarching:
                    mGoTextState.SetActive(true);
                    // Speed-up shows only when the show data marks this troop as the rally troop.
                    mBtnBtnSpeedup.SetActive(showData.IsRallyTroop);
                    mBtnBtReturn.SetActive(false);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_Xingjun");
                    mGARBEZOTextTextState.text = "Text_Hero_State_3";
                    StartTiming(showData.stateEndTime, showData.stateDuration);
                    RefreshPosition(showData.sceneID, null);
                    // A non-rally troop with zero duration gets no timer from StartTiming, so the
                    // target unit ID is stored and the next event for that unit refreshes this
                    // slot once.
                    if (!showData.IsRallyTroop && showData.stateDuration == 0)
                    {
                        mRallyWaitUnitID = showData.targetInfo.unitID;
                    }

                    break;
                case TroopState.Assisance:
                    mGoTextState.SetActive(true);
                    mBtnBtnSpeedup.SetActive(false);
                    mBtnBtReturn.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpState, "DK_Icon_Buduizhuangtai_yuanzhu");
                    mGARBEZOTextTextState.text = "Text_union_status_help";
                    StopTime();
                    RefreshPosition(showData.sceneID, showData.position);
                    // Turns on per-second position updates for a target of unit type 16, then
                    // applies the first update at once.
                    mNeedSecondUpdate = showData.targetInfo.unitType == 16;
                    UpdateTargetPosition();
                    break;
                // Unknown state: hides the label, both buttons and the whole slider row.
                default:
                    mGoTextState.SetActive(false);
                    mBtnBtnSpeedup.SetActive(false);
                    mBtnBtReturn.SetActive(false);
                    mGoTimeSlider0.SetActive(false);
                    StopTime();
                    break;
            }
        }

        /// <summary>
        /// Replaces any running countdown. An end time or duration of 0 or less leaves the text
        /// empty with no timer; otherwise UIHelper.StartTiming gets the slider and duration along
        /// with the text.
        /// </summary>
        private void StartTiming(long endTime, long stateDuration)
        {
            StopTime();
            if (endTime <= 0 || stateDuration <= 0) return;
            UIHelper.StartTiming(mTextTime, endTime, null, null, true, null, null, true, 1f, mSliderTime, stateDuration);
        }

        /// <summary>
        /// Stops the countdown on the time text and clears the text; every still state relies on
        /// this before it writes a position.
        /// </summary>
        private void StopTime()
        {
            UIHelper.StopTiming(mTextTime);
            mTextTime.text = string.Empty;
        }

        /// <summary>
        /// The time text also serves as a position label. With a position, the slider fill is
        /// hidden and the text shows the position from GetUnitShowPosition; without one, the fill
        /// is shown for the countdown.
        /// </summary>
        private void RefreshPosition(long sceneId, Vector3? pos)
        {
            if (pos != null)
            {
                mGoTimeSlider0.SetActive(true);
                mGoFillArea.SetActive(false);
                mTextTime.text = UIHelper.GetUnitShowPosition(sceneId, pos.Value);
            }
            else
            {
                mGoTimeSlider0.SetActive(true);
                mGoFillArea.SetActive(true);
            }
        }

        /// <summary>
        /// Opens the troop's view in its scene; nothing happens for an empty slot or when the troop
        /// or its soul data cannot be found.
        /// </summary>
        void OnBtnItemTrigger(GameObject go, PointerEventData data)
        {
            if (mData == null)
            {
                return;
            }
            var troopInfo = G.Player?.GetMeta<TroopMeta>()?.TryGetTroop(mData.ID);
            if (troopInfo?.soulData == null) return;
            UIHelper.ViewTroop(troopInfo.soulData.sceneID, mData.ID);
        }

        /// <summary>
        /// Speed-up and recall go through TroopUnitHelper with the scene handle and this troop's
        /// ID.
        /// </summary>
        void OnBtnBtnSpeedupTrigger(GameObject arg0, PointerEventData arg1)
        {
            TroopUnitHelper.SpeedUpTroop(mSceneHandle, mData.ID);
        }

        void OnBtnBtReturnTrigger(GameObject arg0, PointerEventData arg1)
        {
            TroopUnitHelper.ReCallTroop(mSceneHandle, mData.ID);
        }

        /// <summary>
        /// The add button belongs to an empty slot and shows the tips for unlocking another troop
        /// queue.
        /// </summary>
        void OnBtnAddTrigger(GameObject arg0, PointerEventData arg1)
        {
            TroopUnitHelper.ShowTroopQueueUnlockTips();
        }

        /// <summary>
        /// Events for this troop or its target refresh the slot; an event for the awaited rally
        /// unit refreshes it once and clears the wait. OnUnitMovementUpdate and
        /// OnTroopMoveStateChange follow the same rule.
        /// </summary>
        void OnTroopBattleStateChange(long troopID, TroopState arg2, TroopState arg3)
        {
            if (mData == null)
            {
                return;
            }

            if (troopID == mData.ID || troopID == mData.target.unitID)
            {
                RefreshTroopState();
            }
            else if (troopID == mRallyWaitUnitID)
            {
                RefreshTroopState();
                mRallyWaitUnitID = null;
            }
        }

        void OnUnitMovementUpdate(long troopID)
        {
            if (mData == null)
            {
                return;
            }

            if (troopID == mData.ID || troopID == mData.target.unitID)
            {
                RefreshTroopState();
            }
            else if (mRallyWaitUnitID.HasValue && troopID == mRallyWaitUnitID.Value)
            {
                RefreshTroopState();
                mRallyWaitUnitID = null;
            }
        }

        /// <summary>
        /// Exploration info and efficiency changes cause a refresh only when they name this troop
        /// itself.
        /// </summary>
        void OnTroopExploreInfoUpdate(long troopID)
        {
            if (mData == null || troopID != mData.ID) return;
            RefreshTroopState();
        }

        void OnExploreEfficiencyChanged(long troopID)
        {
            if (mData == null || troopID != mData.ID) return;
            RefreshTroopState();
        }

        void OnTroopMoveStateChange(long troopID, MoveState arg2, MoveState arg3)
        {
            if (mData == null)
            {
                return;
            }

            if (troopID == mData.ID || troopID == mData.target.unitID)
            {
                RefreshTroopState();
            }
            else if (mRallyWaitUnitID.HasValue && troopID == mRallyWaitUnitID.Value)
            {
                RefreshTroopState();
                mRallyWaitUnitID = null;
            }
        }

        /// <summary>
        /// Runs every second but only acts when a troop is shown and position tracking is on.
        /// </summary>
        void PerSecondUpdate(float obj)
        {
            if (mData == null)
            {
                return;
            }

            if (!mNeedSecondUpdate)
            {
                return;
            }
            UpdateTargetPosition();
        }

        /// <summary>
        /// Special rally changes refresh the slot for this troop or its target; the awaited rally
        /// unit is not checked here.
        /// </summary>
        void OnSpecialRallyTroopChanged(long troopId, int unitType)
        {
            if (mData == null)
            {
                return;
            }
            if (troopId == mData.ID || troopId == mData.target.unitID)
            {
                RefreshTroopState();
            }
        }

        /// <summary>
        /// Events are registered with this widget as owner, so UnregisterEvent removes them all
        /// with one call; the per-second update is registered and removed separately.
        /// </summary>
        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<long, TroopState, TroopState>(TEventType.OnTroopBattleStateChange,
                OnTroopBattleStateChange, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnitMovementUpdate, OnUnitMovementUpdate, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnTroopExploreInfoUpdate, OnTroopExploreInfoUpdate, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnExploreEfficiencyChanged, OnExploreEfficiencyChanged, this);
            EventMgr.I.RegisterEvent<long, MoveState, MoveState>(TEventType.OnTroopMoveStateChange,
                OnTroopMoveStateChange, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnSpecialRallyTroopChanged, OnSpecialRallyTroopChanged,
                this);
            FrameUpdateRegistry.RegisterPerSecondUpdate(this, PerSecondUpdate);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            FrameUpdateRegistry.UnregisterPerSecondUpdate(this);
        }
    }
}
