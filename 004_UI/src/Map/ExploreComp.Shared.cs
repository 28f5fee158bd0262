/*
 * Shared part of the exploration component: declares the event for unlocked-count changes and
 * turns a resource index into a world position. The direct config cast throws for other config
 * types.
 */
using System;
using Extend;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using MapCommon;
using GARBEZO;
using UI;
using UnityEngine;

namespace Map
{
    [Name(nameof(ExploreComp))]
    public sealed partial class ExploreComp : UnitComp
    {
        public event Action<int, int> OnResUnlockedNumChanged;

        public Vector3 GetResPosition(int resIndex)
        {
            var cfg = (GatheringCircleConfig)Master.UnitConfig;
            return cfg.GetPointWorldCenter(resIndex);
        }
    }
}
