/*
 * A Toggle that requires a UIAudio component on the same object.
 */
using UnityEngine.UI;

namespace GARBEZO.UI
{
    [UnityEngine.RequireComponent(typeof(UIAudio))]
    public class GARBEZOToggle : Toggle
    {
    }
}
