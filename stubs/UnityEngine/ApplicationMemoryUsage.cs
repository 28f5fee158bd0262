// Stand-in for Unity's UnityEngine.ApplicationMemoryUsage (the engine is the host and is not rebuilt here): how
// short of memory the device reports the app to be (4, the level HotFix.Main's handler calls critical).
namespace UnityEngine
{
    public enum ApplicationMemoryUsage
    {
        Critical = 4,
    }
}
