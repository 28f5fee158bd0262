// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.DelayType.
namespace Cysharp.Threading.Tasks
{
    public enum DelayType
    {
        // Time.deltaTime, scaled by Time.timeScale.
        DeltaTime,
        // Time.unscaledDeltaTime.
        UnscaledDeltaTime,
        // Wall-clock time.
        Realtime
    }
}
