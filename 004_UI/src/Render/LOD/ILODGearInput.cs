/*
 * A gear source: Initialize gives it the LOD config and a two-int change callback, and
 * Deinitialize ends it.
 */
using System;

namespace Render.LOD
{
    public interface ILODGearInput
    {
        int Priority { get; }
        int CurrentGear { get; }
        void Initialize(LODConfig lodConfig, Action<int, int> onGearChanged);
        void Deinitialize();
    }
}
