/*
 * Drives a wonder tile's HUD from three elements: info and owner follow the name and head bind
 * points, and the message board follows the head as well. PerSecondUpdate writes the state
 * countdown and the occupation countdown, then copies the first defending troop into
 * DefendTroopId, whose setter rebuilds the UI only when the value changes. RefreshUI sets the
 * title, the owner or default influence with the season's hero icon, and the defending-union
 * banner during battle. Status, owner and defender events for this unit, along with any season
 * change, also call RefreshUI, while message board events refresh only the message element.
 */
using System.Text;
using UnityEngine;
using Map;
using Logic;
using alteria;
using GARBEZO;
using GameCommon;
using GameCommon.Pool;
using Const = GameCommon.Const;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO.Localization;

namespace UI
{
    public class MapWidgetWonder : MapWidgetUnitBase
    {
        private UIHUDWonderInfo mWonderInfo;
        private UIHUDWonderOwner mWonderOwner;
        private UIHUDWonderMessage mWonderMessage;
        /// <summary>
        /// The first entry of the wonder's DefendTroopIds, or 0 when there are none.
        /// </summary>
        private long mCurDefendTroopId;
        /// <summary>
        /// The formatted battle date, cached so that it is formatted once per state rather than
        /// every second; it is cleared whenever the status changes.
        /// </summary>
        private string mBattleStartTimeStr;
        /// <summary>
        /// The status seen on the previous tick, used to detect changes and invalidate the cached
        /// date.
        /// </summary>
        private WonderState mLastWonderStatus;
        
        public long DefendTroopId
        {
            get { return mCurDefendTroopId; }
            set
            {
                // Because RefreshTroopID assigns this every second, the change check keeps
                // RefreshUI from running on each tick.
                if (mCurDefendTroopId != value)
                {
                    mCurDefendTroopId = value;
                    RefreshUI();
                }
            }
        }
        
        public MapWidgetWonder(HUDMapManager manager) : base(manager)
        {
            mWonderInfo = CreateElement<UIHUDWonderInfo>();
            mWonderOwner = CreateElement<UIHUDWonderOwner>();
            mWonderMessage = CreateElement<UIHUDWonderMessage>();
        }

        protected override void BindFollowObj()
        {
            DisplayComp displayComp = Master?.GetComponent<DisplayComp>();
            if (displayComp == null)
            {
                return;
            }
        
            // Bound only once: the widget and the info element follow NameRoot, while the owner
            // and message elements follow HeadRoot.
            if (mFollowUnitObj == null)
            {
                var bindPointData = displayComp.BindPointData;
                if (bindPointData != null)
                {
                    mFollowUnitObj = bindPointData.NameRoot;
                    mWonderInfo.FollowTrans = bindPointData.NameRoot;
                    mWonderOwner.FollowTrans = bindPointData.HeadRoot;
                    mWonderMessage.FollowTrans = bindPointData.HeadRoot;
                }
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Runs the per-second logic at once so the labels are filled before the first timer
            // tick.
            PerSecondUpdate();
            Name = "Wonder_".Append(UnitID);
            RefreshUI();
            mWonderMessage.Refresh((MapUnitHandle)Master);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // A change of the defending union is routed to OnWonderOccupyStatusChanged.
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnUnitDefendUnionIDChanged, OnWonderOccupyStatusChanged, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnWonderOwnerUnionIdChanged, OnWonderOwnerUnionIdChanged, this);
            EventMgr.I.RegisterEvent<long, WonderState>(TEventType.OnWonderStatusChanged, OnWonderStatusChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnWonderSeasonNumChanged, OnWonderSeasonNumChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnMessageBoardChanged, OnWonderMessageInfoChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void PerSecondUpdate()
        {
            WonderComp wonderComp = Master?.GetComponent<WonderComp>();
            if (wonderComp == null)
            {
                // Without a WonderComp the widget hides and even the base per-second update is
                // skipped.
                Active = false;
                return;
            }
            
            base.PerSecondUpdate();
            
            if (mLastWonderStatus != wonderComp.WonderStatus)
            {
                mLastWonderStatus = wonderComp.WonderStatus;
                mBattleStartTimeStr = string.Empty;
            }
            
            switch (wonderComp.WonderStatus)
            {
                case WonderState.NotOpen:
                {
                    // Before opening, the label shows the battle date and the time left until
                    // StartTime.
                    var firstRemainTime = UIHelper.GetFormatTime(wonderComp.StartTime - GameTime.Time, true, true, true);
                    if (string.IsNullOrEmpty(mBattleStartTimeStr))
                    {
                        mBattleStartTimeStr = UIHelper.GetFormatDateTime(wonderComp.BattleStartTime,true, "CustomFormat");
                    }
                    mWonderInfo.RefreshTimeLabel(LocalizationMgr.Format("Text_Grid_wonder_State_Time_6", mBattleStartTimeStr, firstRemainTime));
                    break;
                }
                case WonderState.SignUp:
                {
                    // During sign-up, the countdown runs to SignUpEndTime next to the battle date.
                    var firstRemainTime = UIHelper.GetFormatTime(wonderComp.SignUpEndTime - GameTime.Time, true, true, true);
                    if (string.IsNullOrEmpty(mBattleStartTimeStr))
                    {
                        mBattleStartTimeStr = UIHelper.GetFormatDateTime(wonderComp.BattleStartTime,true, "CustomFormat");
                    }
                    mWonderInfo.RefreshTimeLabel(LocalizationMgr.Format("Text_Grid_wonder_State_Time_7", mBattleStartTimeStr, firstRemainTime));                    
                    break;
                }
                case WonderState.WaitOpen:
                {
                    // WaitOpen and Battle show no date, so the cache is emptied and only a
                    // countdown is shown.
                    mBattleStartTimeStr = string.Empty;
                    var firstRemainTime = UIHelper.GetFormatTime(wonderComp.BattleStartTime - GameTime.Time, true, true, true);
                    mWonderInfo.RefreshTimeLabel(LocalizationMgr.Format("Text_Grid_wonder_State_Time_5", firstRemainTime));                    
                    break;
                }
                case WonderState.Battle:
                {
                    mBattleStartTimeStr = string.Empty;
                    var remainTime = UIHelper.GetFormatTime(wonderComp.BattleEndTime - GameTime.Time, true, true, true);
                    mWonderInfo.RefreshTimeLabel(LocalizationMgr.Format("Text_Grid_wonder_State_Time_3", remainTime));                    
                    break;
                }
                case WonderState.Protected:
                {
                    if (string.IsNullOrEmpty(mBattleStartTimeStr))
                    {
                        // The next battle date is the next end of the cycle named by
                        // TimeSignUpAfter plus the config's BattleStartTime; for example, an end
                        // time T and a BattleStartTime of 3600 give T + 3600.
                        CUnitConfigWonderCfg cfg = CUnitConfigWonder.I(Master.TypeID);
                        if (cfg != null)
                        {
                            var protectEndTime = G.Player.GetMeta<TimeCycleMeta>().GetNextFireEndTime(cfg.TimeSignUpAfter);
                            mBattleStartTimeStr =  UIHelper.GetFormatDateTime(protectEndTime + cfg.BattleStartTime,true, "CustomFormat");
                        }
                        else
                        {
                            // An empty cache fails the IsNullOrEmpty check, so the lookup is tried
                            // again on the next tick.
                            mBattleStartTimeStr = string.Empty;
                        }
                    }
                    var remainTime = UIHelper.GetFormatTime(wonderComp.ProtectEndTime - GameTime.Time, true, true, true);
                    mWonderInfo.RefreshTimeLabel(LocalizationMgr.Format("Text_Grid_wonder_State_Time_6", mBattleStartTimeStr, remainTime));
                    break;
                }   
                default:
                    // An unknown state logs every second and leaves the time label as it was.
                    D.I?.Error(string.Format("Unknown wonder state: {0}", wonderComp.WonderStatus));
                    break;
            }

            // 战斗时占领时间
            if (wonderComp.WonderStatus != WonderState.Battle)
            {
                mWonderInfo.HideTimeRemain();
            }
            else
            {
                // With no defending union, the key is passed to ShowTimeRemain as it stands,
                // without formatting.
                if (wonderComp.DefendUnionId == 0)
                {
                    mWonderInfo.ShowTimeRemain("Text_wonder_occupy_state_1");
                }
                else if(wonderComp.UnitConfig.Type == 2)
                {
                    mWonderInfo.HideTimeRemain();
                }
                else
                {
                    var remainTime = UIHelper.GetFormatTime(wonderComp.UnionRemainderDefendTime, true, true, true);
                    mWonderInfo.ShowTimeRemain(LocalizationMgr.Format("Text_wonder_occupy_state", remainTime));
                }
            }

            // Runs last, so any RefreshUI started by the setter sees this tick's state.
            RefreshTroopID(wonderComp);
        }

        private void RefreshUI()
        {
            Unit wonderTile = Master;
            WonderComp wonderComp = wonderTile?.GetComponent<WonderComp>();
            if (wonderComp == null)
            {
                Active = false;
                return;
            }

            CUnitConfigWonderCfg unitCfg = wonderComp.UnitConfig;
            string wonderName;
            // The cached builder is returned when the using block ends; the title joins "LV.", the
            // level and the localized name with no space, so level 3 and name X give "LV.3X".
            using (StringBuilderCache.Acquire(out StringBuilder sb, 256))
            {
                sb.Append("LV.").Append(unitCfg.Lv).Append(LocalizationMgr.Get(wonderTile.Name));
                wonderName = sb.ToString();
            }
            
            // An owned wonder shows its owner's union info; an unowned one shows the default
            // influence name and the season's hero icon.
            if (wonderComp.OwnerUnionId > 0)
            {
                mWonderInfo.RefreshName(wonderName);
                mWonderInfo.ShowUnionInfo(wonderComp.OwnerUnionId, wonderTile.Name);
            }
            else
            {
                mWonderInfo.RefreshName(UIHelper.GetUnionFullName(LocalizationMgr.Get("Text_influence_name_1"), wonderName));
                CHeroCfg hero = CHero.I(Const.WonderConst.GetHeroId(wonderComp.SeasonNum));
                if (hero != null)
                {
                    mWonderInfo.RefreshWonderIcon(hero.DKHeadIcon);
                }
            }

            if (wonderComp.WonderStatus == WonderState.Battle && wonderComp.DefendUnionId > 0)
            {
                mWonderOwner.Active = true;
                // The banner background marks whether the defender is the player's own union; a
                // missing player or UnionMeta compares as false.
                mWonderOwner.RefreshUnionBg(wonderComp.DefendUnionId == G.Player?.GetMeta<UnionMeta>()?.UnionID);
                mWonderOwner.ShowUnionInfo(wonderComp.DefendUnionId);
            }
            else
            {
                mWonderOwner.Active = false;
            }
        }

        private void RefreshTroopID(WonderComp comp)
        {
            // An empty list sets the troop to 0, which still triggers RefreshUI if a troop was set
            // before.
            if (comp.DefendTroopIds.Count == 0)
            {
                DefendTroopId = 0;
                return;
            }

            DefendTroopId = comp.DefendTroopIds[0];
        }

        private void OnWonderSeasonNumChanged(int seasonNum)
        {
            // Any season change refreshes the widget, whichever wonder it belongs to.
            RefreshUI();
        }

        private void OnWonderStatusChanged(long unitID, WonderState arg2)
        {
            if (unitID == UnitID)
            {
                RefreshUI();
            }
        }

        private void OnWonderOwnerUnionIdChanged(long unitID, long arg2)
        {
            if (unitID == UnitID)
            {
                RefreshUI();
            }
        }

        private void OnWonderOccupyStatusChanged(long unitID, long unionID)
        {
            if (unitID == UnitID)
            {
                RefreshUI();
            }
        }

        private void OnWonderMessageInfoChanged(long unitID)
        {
            if (unitID == UnitID)
            {
                mWonderMessage.Refresh((MapUnitHandle)Master);
            }
        }
    }
}
