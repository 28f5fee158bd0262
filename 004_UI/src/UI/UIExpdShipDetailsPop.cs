/*
 * Pop-up window that shows one escort troop in a transport activity: its owner (a player or a
 * monster), a countdown, combat power, the plunder rewards, the ship icon and its stars. It also
 * offers buttons to view the team, start a plunder troop or close. OnLoad binds the prefab
 * children through OnAutoLoad and then builds the avatar widget. OnShown copies the activity id
 * and troop info from Data and fills every view, and OnHidden stops the countdown. The avatar
 * click handler is attached in RegisterEvent and removed in UnregisterEvent.
 */
#pragma warning disable 1591
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using alteria;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdTransport/UIExpdShipDetailsPop.prefab", "Window", UILabel.Window)]
    [Identifier(-2106673228)]
    public class UIExpdShipDetailsPop : UIBase<UIExpdShipDetailsPopData>
    {
        /// <summary>
        /// Avatar widget built in OnLoad on top of mGoUIPlayerAvatar; its click event is hooked up
        /// in RegisterEvent.
        /// </summary>
        private UIPlayerAvatar mPlayerAvatar;
        private long mActivityId = 0;
        
        /// <summary>
        /// Set only by the player cache callback in OnShown for non-robot troops, so it stays null
        /// for robots or until that callback runs; the Details button passes it on as it is.
        /// </summary>
        private string mPlayerName;
        /// <summary>
        /// Troop being shown, replaced on every OnShown from Data; all button and avatar handlers
        /// read it and so rely on OnShown having run first.
        /// </summary>
        private ServerActivityTransportPlayerTroopInfo mTroopInfo;
        // Auto create below by ui tools, do not modify follow lines !!
        #region Auto Binder
        protected UnityEngine.GameObject mGoUIPlayerAvatar;
        protected UnityEngine.GameObject mGoBtn;
        protected UnityEngine.GameObject mGoRally;
        protected UnityEngine.GameObject mGoUIBtnCommon;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOImage mGARBEZOImageShipIcon;
        protected GARBEZOText mGARBEZOTextName;
        protected GARBEZOText mGARBEZOTextPower;
        protected UnityEngine.UI.LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected GARBEZOText mGARBEZOTextTips;
        protected ChildGroupController mChildGroupControllerStar;
        protected UnityEngine.GameObject mBtnDetails;
        protected UnityEngine.GameObject mBtnUIBtnRally;
        protected UnityEngine.GameObject mBtnUIBtnBattle;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must come after OnAutoLoad, which is what assigns mGoUIPlayerAvatar.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.activityId;
            mTroopInfo = Data.troopInfo;
            // Runs a countdown to the troop's endTime using the localized key; OnHidden stops it.
            UIHelper.StartTiming(mGARBEZOTextTime,mTroopInfo.endTime, "Text_KVK_Transport_Escort_Time");
            if (!mTroopInfo.isRobot)
            {
                // The avatar shows this escort's owner from the player cache; the name is filled in
                // only when the cache callback runs, so it may appear after the pop-up is shown.
                UIHelper.ShowPlayerBasicCacheInfo(mTroopInfo.playerId, mGARBEZOTextName,mPlayerAvatar, onGetCacheCallback: cache =>
                {
                    mPlayerName = cache.playerName;
                    mGARBEZOTextName.text = LocalizationMgr.Format("Text_KVK_Transport_Sailing_Escort",mPlayerName);
                });
            }
            else
            {
                // For robot troops, playerId is cast to int and used as a monster config id, so
                // the name and head come from that config and the avatar frame id is 0.
                var monsterCfg = CUnitConfigMonster.I((int)mTroopInfo.playerId)!;
                mGARBEZOTextName.text = LocalizationMgr.Format("Text_KVK_Transport_Sailing_Escort",LocalizationMgr.Get(monsterCfg.Name));
                mPlayerAvatar.Show(new UIPlayerAvatar.CustomData(headDisplayKey:monsterCfg.DKHead,frameCfgId:0));
            }
            mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(mTroopInfo.combatPower);
            // The reward list depends only on the ship id, not on who owns the escort.
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectLoopHorizontalScrollRect.gameObject,ActivityHotfixUtils.GetPlunderReward(mTroopInfo.transportShipId));
            var shipData = CActvTransportShip.I(mTroopInfo.transportShipId);
            // With no ship config the method returns here, so the icon and stars keep whatever
            // they showed before.
            if(shipData == null){return;}
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageShipIcon, shipData.Icon);
            // The star count equals the ship quality, so quality 3 shows three star children.
            mChildGroupControllerStar.RefreshChildCount(shipData.Quality);
        }
        protected override void OnHidden()
        {
            base.OnHidden();
            // Stopping the countdown here keeps it from updating the text while the window is
            // hidden.
            UIHelper.StopTiming(mGARBEZOTextTime);
        } protected override void RegisterEvent()
        {
            base.RegisterEvent();            mPlayerAvatar.OnClick += OnPlayerHeadClicked;
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            // Besides the avatar click, this drops every listener this window registered with the
            // global event manager.
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        private void OnBtnDetailsTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The name passed here can be null for robot escorts or before the cache callback has
            // run.
            UIHelper.ShowTransportTeamInfo(mTroopInfo,mPlayerName);
        }
        private void OnBtnUIBtnRallyTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            
        }
        private void OnBtnUIBtnBattleTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A plunder troop is created only when the troop queue check passes; otherwise the
            // click does nothing more.
            if (!Map.TroopUnitHelper.CheckTroopQueue())
            {
                return;
            }
            UIHelper.CreateTransportPlunderShipTroop(mActivityId, mTroopInfo.troopId, mTroopInfo.combatPower);
        }
        private void OnPlayerHeadClicked()
        {
            // Robot escorts have no player profile, so clicking their head is ignored.
            if (mTroopInfo.isRobot)
            {
                return;
            }
            UIHelper.ShowPlayerInfo(mTroopInfo.playerId);
        }
        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Top/UIPlayerAvatar");
            mGoBtn = GameObject.FindByFullPath("Root/Btn");
            mGoRally = GameObject.FindByFullPath("Root/Rally");
            mGoUIBtnCommon = GameObject.FindByFullPath("Root/Rally/UIBtnCommon");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time");
            mGARBEZOImageShipIcon = GameObject.GetComponent<GARBEZOImage>("Root/Top/ShipIcon");
            mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Root/Top/Name");
            mGARBEZOTextPower = GameObject.GetComponent<GARBEZOText>("Root/Top/Power");
            mLoopHorizontalScrollRectLoopHorizontalScrollRect = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/Reward/Loop Horizontal Scroll Rect");
            mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("Root/Reward/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mGARBEZOTextTips = GameObject.GetComponent<GARBEZOText>("Root/Rally/Tips");
            mChildGroupControllerStar = GameObject.GetComponent<ChildGroupController>("Root/Top/Star");
            // Each AddListener binds a pointer click on the child at the given path to its handler
            // and returns that child through the out field.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/Details", OnBtnDetailsTrigger, out mBtnDetails);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnRally", OnBtnUIBtnRallyTrigger, out mBtnUIBtnRally);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnBattle", OnBtnUIBtnBattleTrigger, out mBtnUIBtnBattle);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
        #endregion
    }
}
