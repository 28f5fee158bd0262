// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.LoopVerticalScrollRect, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>A loop list that scrolls up and down.</summary>
    [DisallowMultipleComponent]
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override void Awake()
        {
            base.Awake();
            vertical = true;
            horizontal = false;
        }
    }
}
