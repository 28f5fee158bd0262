/*
 * Keeps the HQ HUD over a player's city unit in step with union, name, level, buff and
 * hunter-invasion changes. OnShown caches the owning player id, binds the follow transform to the
 * display object and fills the element from the master unit. RegisterEvent hooks the element's
 * click and shock-click callbacks plus the game events, and UnregisterEvent clears them again.
 * Every handler ends in Refresh, which redraws the whole element from Master.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameCommon;
using GameEvent;
using HedgehogTeam.EasyTouch;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    public class MapWidgetMyCity : MapWidgetUnitBase<UIHUDHQ>
    {
        /// <summary>
        /// Player id cached on show; the hunter-invasion handler matches against it instead of the
        /// unit id.
        /// </summary>
        private long mPlayerID;
        
        public MapWidgetMyCity(HUDMapManager manager) : base(manager)
        {

        }

        protected override void OnShown()
        {
            base.OnShown();
            var master = Master;
            var display = master?.GetComponent<DisplayComp>();
            // Returns early without a display component, leaving mPlayerID, the name and the
            // element as they were.
            if (display == null)
                return;
            mPlayerID = master.PlayerID;
            Name = $"MapWidgetLevelInfo{UnitID}";
            if (mFollowUnitObj == null && display.GameObject != null)
            {
                mFollowUnitObj = display.GameObject.transform;
            }

            Element.Refresh(master);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            Element.onClick = OnClickUnit;
            Element.onShockClick = OnShockClick;
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            // Union create, update and exit events carry no unit, so they refresh this city
            // whichever union changed.
            EventMgr.I.RegisterEvent(TEventType.OnCreateUnion, Refresh, this);
            EventMgr.I.RegisterEvent<alteria.UnionInfo>(TEventType.OnUpdateUnionInfo, _ => Refresh(), this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, Refresh, this);
            EventMgr.I.RegisterEvent<long, string>(TEventType.OnUnitNameChanged, OnUnitNameChanged, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnUnitUnionChanged, OnUnitUnionChanged, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnCityLevelChanged, OnCityLevelChanged, this);
            EventMgr.I.RegisterEvent<HashSet<long>>(TEventType.HunterInvadePlayerIdsChanged, OnHunterInvadePlayerIdsChanged,this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnPassiveBuffChanged, OnPassiveBuffChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            Element.onClick = null;
            Element.onShockClick = null;
            EventMgr.I.UnregisterEvent(this);
        }

        private void Refresh()
        {
            var unit = Master;
            if (unit == null) return;
            Element.Refresh(unit);
        }

        private void OnPassiveBuffChanged(long masterID)
        {
            if (masterID == UnitID)
            {
                Refresh();
            }
        }

        private void OnJoinUnion(bool isInvite)
        {
            Refresh();
        }

        private void OnClickUnit()
        {
            // Passes the tap to the display's own click handling, with null arguments.
            Master?.GetComponent<DisplayComp>()?.HandleClick(null, null);
        }

        private void OnShockClick()
        {
            var buffComp = Master?.GetComponent<BuffComp>();
            if (buffComp == null)
                return;
            // Only the buff with the configured HeroSkillUnableToSeekRevenge id opens the popup.
            // The popup gets that buff's end time and the source player id, which is 0 when
            // extraData is missing.
            var buff = buffComp.GetBuffData(CConstCfg.Instance.HeroSkillUnableToSeekRevenge);
            if (buff == null)
                return;
            WndMgr.Show<UISnockPop>(new UISnockPopData
                {
                    endTime = buff.endTime,
                    playerID = buff.extraData?.player.id ?? 0
                }
            );
        }
        

        private void OnHunterInvadePlayerIdsChanged(HashSet<long> refreshPlayerIds)
        {
            // The event carries player ids, so a set such as {12, 40} refreshes only cities owned
            // by player 12 or 40.
            if(refreshPlayerIds.Contains(mPlayerID))
            {
                Refresh();
            }
        }

        /// <summary>
        /// The name, union and level handlers ignore their payload and refresh only when the id is
        /// this unit.
        /// </summary>
        private void OnUnitNameChanged(long id, string name)
        {
            if (UnitID == id)
            {
                Refresh();
            }
        }

        private void OnUnitUnionChanged(long id, long unitID)
        {
            if (UnitID == id)
            {
                Refresh();
            }
        }

        private void OnCityLevelChanged(long id, int level)
        {
            if (UnitID == id)
            {
                Refresh();
            }
        }
    }
}
