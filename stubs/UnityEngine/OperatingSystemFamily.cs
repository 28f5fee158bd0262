// Stand-in for Unity's UnityEngine.OperatingSystemFamily (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }
}
