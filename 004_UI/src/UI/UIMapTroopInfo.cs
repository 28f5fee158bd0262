/*
 * Shows a map window listing the troops of one selected unit, filled from a source chosen by
 * `Data.showType`. The possible sources are a live map unit, rally members sent by the server,
 * monster configs, an arena player's cached fight, verify data or replay fight info. `OnLoad`
 * binds a looping vertical scroll list whose cells are `UIMapTroopMemberInfo` widgets. `OnShown`
 * picks the source and sets the row count, and `ProvideData` then fills each visible row. Rally
 * rows come from `mMemebers`, which is rebuilt and sorted when the rally ack event arrives. Arena
 * player rows come from `mPlayerCacheInfo`, which is loaded asynchronously. The window closes
 * itself when the map selection moves to another unit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameCommon;
using Cysharp.Threading.Tasks;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using Random = System.Random;
using EventTriggerType = GARBEZO.EventTriggerType;
using alteria;
namespace UI
{
    /// <summary>
    /// Window bound to the troop info prefab; `Data` carries the mode (`showType`), the target ID
    /// (`showID`) and mode-specific payloads such as `troopInfo`, `fightInfo`, `combatPower` and
    /// `playerName`.
    /// </summary>
    [Identifier(1213427016)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapTroopInfo.prefab", "Window", UILabel.Window)]
    public class UIMapTroopInfo : UIBase<UIMapTroopInfoData>
    {
		/// <summary>
		/// Template row cloned by the loop scroll list for each visible cell.
		/// </summary>
		protected GameObject mGoTroopTemplate;
		protected LoopVerticalScrollRect mLoopVerticalScrollRect;
		protected GameObject mBtnCloseBtn;
		
        private UIHeroSquareUnit mHeroSquareUnit;
        /// <summary>
        /// Set only by `GetPlayerCacheInfoAck` in ArenaPlayer mode and read by `ProvideData`'s
        /// ArenaPlayer branch, which dereferences it, so rows must not be drawn in that mode before
        /// it is assigned.
        /// </summary>
        private PlayerCacheInfoNew mPlayerCacheInfo;

        // 需要显示的条数
        // 这么设计只是为了保持1条数据位置，隐藏不需要显示的
        private int mShowCount;
        /// <summary>
        /// Only Rally mode sets this, so in every other mode `index == 0 &amp;&amp; mIsRallyTroop`
        /// is false and no row shows the leader logo.
        /// </summary>
        private bool mIsRallyTroop; // 是否是集结部队

        #region 自动生成

        /// <summary>
        /// Resolves the scroll list and template by hierarchy path and wires the close button; the
        /// paths must match the prefab or the lookups fail.
        /// </summary>
        private void OnAutoLoad()
        {
			mGoTroopTemplate = this.GameObject.FindByFullPath("Root/LoopVerticalScrollRect/Viewport/Content/TroopTemplate");
			mLoopVerticalScrollRect = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/LoopVerticalScrollRect");
			UIHelper.AddListener (EventTriggerType.PointerClick, this.GameObject, "Root/CloseBtn" , OnBtnCloseBtnTrigger ,out mBtnCloseBtn);
        }
		protected override void OnLoad()
        {
            OnAutoLoad();
			
			// `ProvideData` is invoked per visible cell with its index, so it must cope with any
			// index below `totalCount`.
			LoopScrollFactory.Create<UIMapTroopMemberInfo>(mLoopVerticalScrollRect, mGoTroopTemplate, ProvideData);
        }
		#endregion


        #region 打开窗口
        /// <summary>
        /// Runs each time the window is shown; the default case leaves the list untouched for
        /// unknown modes.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            // Clears rally members left from a previous showing so stale rows are not counted by
            // `RefreshHeroInfo`.
            mMemebers.Clear();
            mIsRallyTroop = Data.showType == TroopInfoShowType.Rally;
            switch (Data.showType)
            {
                default:
                {
                    break;
                }

                case TroopInfoShowType.Normal:
                {
                    Refresh();
                    break;
                }

                case TroopInfoShowType.Rally: // 发送数据请求
                {
                    // 请求部队数据
                    Logic.G.City?.GetComponent<Map.CityComp>().ReqGetRallyTroopInfos(Data.showID);
                    RefreshHeroInfo();
                    break;
                }

                case TroopInfoShowType.ArenaRobot:
                    Refresh();
                    break;
                case TroopInfoShowType.ArenaPlayer:
                    // Fire-and-forget: rows are drawn only after the cache lookup completes and
                    // passes its checks.
                    GetPlayerCacheInfoAck(Data.showID).Forget();
                    break;
                case TroopInfoShowType.Verify:
                    Refresh();
                    break;
                case TroopInfoShowType.Transport:
                case TroopInfoShowType.TransportRobot:
                {
                    Refresh();
                    break;
                }
            }
           
        }

        #endregion

        #region Event Support

        /// <summary>
        /// Both handlers are keyed on `this`, so `UnregisterEvent` can remove them in one call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnSelectUnitChange, OnSelectUnitChange, this);
            EventMgr.I.RegisterEvent<GetRallyTroopInfosAck>(TEventType.OnGetRallyTroopInfosAck, OnGetRallyTroopInfosAck, this);
        }

        #endregion

        /// <summary>
        /// Fetches the player's cache, then refreshes once the await resumes; by then the window
        /// may have closed or been reopened for another ID.
        /// </summary>
        private async UniTaskVoid GetPlayerCacheInfoAck(long playerID)
        {
            var info = await Logic.G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(playerID, UIHelper.sSpecialCacheKeys);
            // Drops the result if nothing came back, the window has no data, or the window now
            // shows a different player (e.g. opened for 101, then 202, and 101's reply arrives
            // late).
            if (info == null || Data == null || Data.showID != info.playerID)
            {
                return;
            }
            // Without arena fight info there is nothing to list, and the row refresh would
            // dereference it, so the window closes instead.
            if (info.ArenaInfo?.arenaFightInfo == null)
            {
                CloseSelf();
                return;
            }
            mPlayerCacheInfo = info;
            Refresh();
        }

        /// <summary>
        /// Closes when the newly selected unit (second argument) differs from the unit this window
        /// shows; reselecting the same unit keeps it open.
        /// </summary>
        private void OnSelectUnitChange(long arg1, long arg2)
        {
            if (arg2 != Data.showID)
            {
                CloseSelf();
            }
        }
        
        /// <summary>
        /// Fills one row for the current mode; rows at or beyond `mShowCount` are left as they are.
        /// </summary>
        private void ProvideData(UIMapTroopMemberInfo unit, int index)
        {
            if (index >= mShowCount)
            {
                return;
            }

            switch (Data.showType)
            {
                case TroopInfoShowType.Normal:
                {
                    unit.Refresh(Data.showID, index == 0 && mIsRallyTroop, Data.sceneHandler);
                    break;
                }
                case TroopInfoShowType.Rally:
                {
                    // Indexes `mMemebers` directly, relying on `mShowCount` equalling its count in
                    // Rally mode.
                    unit.Refresh(mMemebers[index], index == 0 && mIsRallyTroop);
                    break;
                }
                case TroopInfoShowType.ArenaRobot:
                {
                    unit.RefreshByMonsterCfg(Data.showID, index == 0 && mIsRallyTroop, Data.combatPower);
                    break;
                }
                case TroopInfoShowType.ArenaPlayer:
                {
                    unit.Refresh(mPlayerCacheInfo,
                        index == 0 && mIsRallyTroop);
                    break;
                }
                case TroopInfoShowType.Verify:
                {
                    // Verify rows take no leader flag; the widget always passes false for it.
                    unit.RefreshVerifyTroopInfo(Data.troopInfo, Data.combatPower, Data.playerName);
                    break;
                }
                case TroopInfoShowType.Transport:
                {
                    unit.Refresh(Data.fightInfo, index == 0 && mIsRallyTroop, Data.combatPower, Data.playerName);
                    break;
                }
                case TroopInfoShowType.TransportRobot:
                {
                    unit.RefreshByMonsterCfg(Data.showID, index == 0 && mIsRallyTroop, Data.combatPower);
                    break;
                }
            }

            // Only the first row starts expanded; the others show their collapsed state until
            // clicked.
            unit.SetExpand(index == 0);
        }

        private void Refresh()
        {
            // Every mode currently funnels into the same row-count refresh.
            RefreshHeroInfo();
        }

        // 刷新英雄信息
        private void RefreshHeroInfo()
        {
            // 有数据则以有数据为准，包含集结的情况
            mShowCount = Data.showType == TroopInfoShowType.Rally ? mMemebers.Count : 1;
            // Example: a rally ack with 4 members gives 4 rows; every other mode always has
            // exactly 1 row.
            mLoopVerticalScrollRect.totalCount = mShowCount;
            // Redraws existing cells so `ProvideData` runs again with current data.
            mLoopVerticalScrollRect.RefreshCells();
        }
        

        #region Event Support

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        /// <summary>
        /// Replaces the rally member list with the server's reply for this window's troop and
        /// redraws.
        /// </summary>
        private void OnGetRallyTroopInfosAck(GetRallyTroopInfosAck ack)
        {
            // Replies for other rallies are ignored.
            if (ack.troopID != Data.showID)
            {
                return;
            }
            
            mMemebers.Clear();

            foreach (var member in ack.members)
            {
                mMemebers.Add(member);
            }
            
            var mapRallyID = Data.showID;
            // After sorting, the entry at index 0 is the one drawn with the leader logo.
            mMemebers.Sort(new UnionWarRallyMemberComparer(mapRallyID)); // 排序前设置主目标信息

            Refresh();
        }

        #region 事件处理

        private void OnBtnCloseBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        #endregion

        #region 队伍UI

        /// <summary>
        /// One row of the list: a troop summary (name, soldiers, power, load, ship) with a
        /// collapsible soldier section.
        /// </summary>
        private class UIMapTroopMemberInfo : UIWidget
        {

            private GameObject mGoTop;

            private GameObject mGoUITroopMember;

            private GameObject mGoLeaderLogo;

            private GameObject mGoExpand;

            private GameObject mGoLoad;

            private GameObject mGoSoldierNum;

            private GameObject mGoPower;

            private GameObject mGoOpen;

            private GameObject mGoClose;

            private GameObject mGoShipName;

            private UITroopMember mTroopMember;

            private GARBEZOText mTextName;
            private GARBEZOText mTextLoad;
            private GARBEZOText mTextSoldierNum;
            private GARBEZOText mTextPower;
            private GARBEZOText mGARBEZOTextShipName;

            private GameObject mBtnExpand;

            /// <summary>
            /// Current expand state; set by the parent via `SetExpand` and toggled by the expand
            /// button.
            /// </summary>
            private bool bExpand;

            /// <summary>
            /// Empty hero list passed when drawing monster troops, which have no heroes.
            /// </summary>
            private List<long> heroEmpty = new List<long>();

            public UIMapTroopMemberInfo() { }

            public UIMapTroopMemberInfo(GameObject go)
            {
                this.GameObject = go;
            }
            #region 自动生成

            public GameObject GoTop
            {
                get { return mGoTop; }
            }
            public GameObject GoUITroopMember
            {
                get { return mGoUITroopMember; }
            }
            public GameObject GoLeaderLogo
            {
                get { return mGoLeaderLogo; }
            }
            public GameObject GoExpand
            {
                get { return mGoExpand; }
            }
            public GameObject GoLoad
            {
                get { return mGoLoad; }
            }
            public GameObject GoSoldierNum
            {
                get { return mGoSoldierNum; }
            }
            public GameObject GoPower
            {
                get { return mGoPower; }
            }
            public GameObject GoOpen
            {
                get { return mGoOpen; }
            }
            public GameObject GoClose
            {
                get { return mGoClose; }
            }

            public GameObject GoShipName
            {
                get { return mGoShipName; }
            }

            public GARBEZOText TextName
            {
                get { return mTextName; }
            }
            public GARBEZOText TextLoad
            {
                get { return mTextLoad; }
            }
            public GARBEZOText TextSoldierNum
            {
                get { return mTextSoldierNum; }
            }
            public GARBEZOText TextPower
            {
                get { return mTextPower; }
            }
            public GARBEZOText GARBEZOTextShipName
            {
                get { return mGARBEZOTextShipName; }
            }
            public GameObject BtnExpand
            {
                get { return mBtnExpand; }
            }
            /// <summary>
            /// Binds child nodes by path; `mBtnExpand` and `mGoExpand` resolve to the same node, so
            /// the expand icon is also the click target.
            /// </summary>
            private void OnAutoLoad()
            {
				mGoTop = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top");
				mGoUITroopMember = this.mGo.FindByFullPath("UITroopMember");
				mGoLeaderLogo = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/LeaderLogo");
				mGoExpand = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/Expand");
				mGoLoad = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/Parameter/Load");
				mGoSoldierNum = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/Parameter/SoldierNum");
				mGoPower = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/Power");
				mGoOpen = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/Expand/Open");
				mGoClose = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/Expand/Close");
				mGoShipName = this.mGo.FindByFullPath("ShipName");
				mTextName = this.mGo.GetComponent<GARBEZOText>("UITroopMember/HeroRoot/Top/Name");
				mTextLoad = this.mGo.GetComponent<GARBEZOText>("UITroopMember/HeroRoot/Top/Parameter/Load");
				mTextSoldierNum = this.mGo.GetComponent<GARBEZOText>("UITroopMember/HeroRoot/Top/Parameter/SoldierNum");
				mTextPower = this.mGo.GetComponent<GARBEZOText>("UITroopMember/HeroRoot/Top/Power");
				mGARBEZOTextShipName = this.mGo.GetComponent<GARBEZOText>("ShipName/ShipName");
				mBtnExpand = this.mGo.FindByFullPath("UITroopMember/HeroRoot/Top/Expand");
				
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnExpand, OnBtnExpandTrigger);
            }
            /// <summary>
            /// `mTroopMember` is created after the nodes are bound because it is built from
            /// `mGoUITroopMember`.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                mTroopMember = new UITroopMember(mGoUITroopMember);
            }
            #endregion

            /// <summary>
            /// A null payload leaves the row showing whatever it held before; load is passed as 0,
            /// so the load field is hidden.
            /// </summary>
            public void RefreshVerifyTroopInfo(TroopInfoData troopInfoData, long power, string playerName)
            {
                if (troopInfoData == null)
                {
                    return;
                }

                mTroopMember.Refresh(troopInfoData);
                ShowTroopInfo(troopInfoData.SoldierCount, false, power, 0, playerName);
                RefreshShipName(troopInfoData.ID, troopInfoData.ship.ID);
            }

            /// <summary>
            /// A troop ID of 0 or below hides the ship label; NPC troops get a fixed text key;
            /// otherwise the label shows the name looked up from the ship ID.
            /// </summary>
            private void RefreshShipName(long troopId, int shipId = 0, bool isNpc = false)
            {
                if (troopId <= 0)
                {
                    mGoShipName.SetActive(false);
                    return;
                }

                mGoShipName.SetActive(true);
                
                if (isNpc)
                {
                    mGARBEZOTextShipName.text = "Text_Rally_Troop_Attendants";
                    return;
                }

                var shipName = UIHelper.GetShipName(shipId);
                var troop = Logic.G.Player.GetMeta<Logic.TroopMeta>().TryGetTroop(troopId);
                if (troop != null)
                {
                    shipName = UIHelper.GetShipName(shipId);
                }

                mGARBEZOTextShipName.text = shipName;
            }
            
            // 根据队伍ID来刷新
            public void Refresh(long unitID, bool isLeader, Map.MapSceneHandle scene)
            {
                // Looks the unit up in the scene; a missing system, unit or troop component
                // returns early and leaves the row unchanged.
                var unit = scene.GetSystem<Map.UnitSystem>()?.GetUnit(unitID);
                var comp = unit?.GetComponent<Map.TroopComp>();
                if (comp == null)
                {
                    return;
                }
                var troopInfo = comp.TroopInfo.TroopInfo;
                mTroopMember.Refresh(troopInfo);
                // The unit's HP is what is displayed in the power field for live map troops.
                var totalHP = unit.GetComponent<Map.NumericComp>().HP;
                var loadCapacity = unit.GetComponent<Map.NumericComp>().LoadCapacity;
                ShowTroopInfo(troopInfo.SoldierCount, isLeader, totalHP, loadCapacity, comp.TroopInfo.playerInfo.playerName);

                RefreshShipName(troopInfo.ID, troopInfo.ship.ID);
            }

            /// <summary>
            /// Draws a rally member from server data; load is derived from the member's soldiers,
            /// and the member's power fills the power field.
            /// </summary>
            public void Refresh(UnionWarRallyMember member, bool isLeader)
            {
                mTroopMember.Refresh(member.soldiers, member.minorHurtSoldiers, member.heroes);

                var loadCapacity = GameCommon.Troop.TroopUtils.CalcSoldierBaseLoadCapacity(member.soldiers);
                var totalHP = member.power;
                ShowTroopInfo(member.SoldierCount, isLeader, totalHP, loadCapacity, member.playerName);
                // Any troop type other than the default is treated as NPC for the ship label.
                RefreshShipName(member.troopID, member.shipID, member.troopType != default(UnitTroopType));
            }

            /// <summary>
            /// Draws a monster troop from config; an unknown config ID returns early.
            /// </summary>
            public void RefreshByMonsterCfg(long monsterCfgID, bool isLeader, long comPower)
            {
                var cfg = GameCommon.Cfg.CUnitConfigMonster.I((int) monsterCfgID);
                if (cfg == null)
                {
                    return;
                }
                
                mTroopMember.Refresh(cfg.Soldiers, null, heroEmpty, null);

                int loadCapacity = 0;
                var totalHP = comPower; // 直接用对应的战力显示
                // Soldier total is the sum over the config's soldier counts, e.g. {a: 300, b: 200}
                // gives 500.
                var totalSoldierCount = cfg.Soldiers.Values.Sum();

                ShowTroopInfo(totalSoldierCount, isLeader, totalHP, loadCapacity, cfg.Name);
                // ID 0 hides the ship label for monsters.
                RefreshShipName(0);
            }

            /// <summary>
            /// Draws a troop from fight replay data; the soldier total and load both come from
            /// `replayFightInfo.soldiers`, and the ship label is hidden.
            /// </summary>
            public void Refresh(ReplayFightInfo replayFightInfo, bool isLeader, long combatPower, string playerName)
            {
                if (replayFightInfo == null)
                {
                    return;
                }
                mTroopMember.Refresh(replayFightInfo.soldiers, null, replayFightInfo.heroDatas);
                var loadCapacity = GameCommon.Troop.TroopUtils.CalcSoldierBaseLoadCapacity(replayFightInfo.soldiers);
                var totalSoldierCount = replayFightInfo.soldiers.Values.Sum();
                
                ShowTroopInfo(totalSoldierCount, isLeader, combatPower, loadCapacity, playerName);
                RefreshShipName(0);
            }

            /// <summary>
            /// Expects `ArenaInfo.arenaFightInfo` to be present, which `GetPlayerCacheInfoAck`
            /// checks before any row is drawn.
            /// </summary>
            public void Refresh(PlayerCacheInfoNew info, bool isLeader)
            {
                Refresh(info.ArenaInfo.arenaFightInfo, isLeader, info.BasicInfo.arenaCombatPower, info.BasicInfo.playerName);
            }

            /// <summary>
            /// Writes the summary fields, formatting numbers with thousands separators; load is
            /// shown only when positive, e.g. 12000 displays and 0 hides the whole load node.
            /// </summary>
            private void ShowTroopInfo(long totalSoldierCount,bool isLeader, long power, long loadCapacity, string name)
            {
                mTextSoldierNum.text = totalSoldierCount.ThreeDigitsCommaSeparated();
                mGoLeaderLogo.SetActive(isLeader);
                mTextPower.text = power.ThreeDigitsCommaSeparated();
                var isshowload = loadCapacity > 0;
                mGoLoad.SetActive(isshowload);
                if (isshowload)
                {
                    mTextLoad.text = loadCapacity.ThreeDigitsCommaSeparated();
                }

                mTextName.text = name;
                RefreshExpand();
                // Forces a layout pass so the parent of the power text resizes to the new text at
                // once rather than on the next frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(mTextPower.transform.parent as RectTransform);
            }

            /// <summary>
            /// Called by the parent for every row it fills, so expand state follows the row index
            /// rather than the user's last click when cells are recycled.
            /// </summary>
            public void SetExpand(bool expand)
            {
                bExpand = expand;
                RefreshExpand();
            }

            /// <summary>
            /// Shows the soldier section and the open icon when expanded, and the close icon when
            /// collapsed, then rebuilds the row layout so its height matches.
            /// </summary>
            private void RefreshExpand()
            {
                mTroopMember.SetSoliderVisible(bExpand);
                mGoClose.SetActive(!bExpand);
                mGoOpen.SetActive(bExpand);
                LayoutRebuilder.ForceRebuildLayoutImmediate(mGoUITroopMember.transform as RectTransform);
            }

            /// <summary>
            /// The user's toggle lasts until the parent fills this cell again.
            /// </summary>
            private void OnBtnExpandTrigger(GameObject go, PointerEventData data)
            {
                bExpand = !bExpand;
                RefreshExpand();
            }
        }

        #endregion


        // 集结的行军数据
        // 第一个处理为队长，以后加入为问题排序处理
        // 这个数据方式来源于，1.0的设计，而非2.0的设计
        // 这个是客户端本地聚合的数据
        private List<UnionWarRallyMember> mMemebers = new List<UnionWarRallyMember>();
    }
}
