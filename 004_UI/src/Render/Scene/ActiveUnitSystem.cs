/*
 * Switches units of fixed type sets on and off by calling HandleActive on each IHandleActive
 * component they carry. Build-related types turn off whenever the build mode is anything other
 * than None. That state is applied both on the mode-change event registered in OnInit and when a
 * unit of such a type enters later. Showing the thief frisk turns a smaller set off. Units are not
 * removed from the unit system.
 */
using System;
using UnityEngine;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;

namespace Render.Scene
{
    public class ActiveUnitSystem : SceneSystem
    {
        /// <summary>
        /// Unit types active only while the build mode is None.
        /// </summary>
        private static readonly int[] Build2UnitTypes = new []
        {
            1,
            2,
            3,
            9,
        };
        
        /// <summary>
        /// Types 1, 2 and 3 are also in Build2UnitTypes, so whichever trigger fires last decides
        /// their state.
        /// </summary>
        private static readonly int[] Thief2UnitTypes = new []
        {
            1,
            2,
            3,
        };
        
        public override bool OnInit()
        {
            GetSystem<EventSystem>().RegisterEvent<BuildMode, BuildMode>(
                GameEvent.TEventType.OnBuildModeChanged, OnBuildModeChanged, this);
            
            return true;
        }
        public override void OnDestroy()
        {
            GetSystem<EventSystem>().UnregisterEvent(this);
            
            base.OnDestroy();
        }
        
        public override void OnUnitEnter(Unit unit)
        {
            // Units entering later take the current build-mode state, so they match units already
            // switched by OnBuildModeChanged.
            if (Array.IndexOf(Build2UnitTypes, unit.Type) >= 0)
            {
                bool active = BuildManager.CurMode == BuildMode.None;
                SetUnitActive(unit, active);
            }
        }

        public void ShowThiefFrisk(bool show)
        {
            // The flag is inverted: showing the frisk deactivates these types, and hiding it
            // reactivates them.
            SetUnitsActive(Thief2UnitTypes, !show);
        }

        private void OnBuildModeChanged(BuildMode last, BuildMode now)
        {
            bool active = now == BuildMode.None;

            SetUnitsActive(Build2UnitTypes, active);
        }

        private void SetUnitsActive(int[] unitTypes, bool active)
        {
            var stopwatch = ValueStopwatch.StartNew();
            
            var unitSystem = GetSystem<UnitSystem>();
            foreach (int type in unitTypes)
            {
                var units = unitSystem.GetUnitsByType(type);
                foreach (var unit in units)
                {
                    SetUnitActive(unit, active);
                }
            }
        
            D.I?.DebugFormat("SetUnitsActive cost:{0}", stopwatch.Elapsed.ToString());
        }

        private static void SetUnitActive(Unit unit, bool active)
        {
            // The pooled list is returned when the using scope ends, so each call borrows a buffer
            // instead of allocating one.
            using var _ = ListPool<IHandleActive>.Get(out var comps);
            
            unit.GetComponents(comps);
            foreach (var comp in comps)
            {
                comp.HandleActive(active);
            }
        }
    }
}
