// Stand-in for Unity's UnityEngine.BatteryStatus (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum BatteryStatus { Unknown = 0, Charging = 1, Discharging = 2, NotCharging = 3, Full = 4 }
}
