// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.LoopHorizontalScrollRect, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>A loop list that scrolls left and right.</summary>
    [DisallowMultipleComponent]
    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        protected override void Awake()
        {
            base.Awake();
            horizontal = true;
            vertical = false;
        }
    }
}
