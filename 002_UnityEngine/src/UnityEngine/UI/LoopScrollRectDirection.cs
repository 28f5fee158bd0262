/*
 * Picks which of the two axes, horizontal or vertical, the loop scroll runs along.
 */
namespace UnityEngine.UI
{
    public enum LoopScrollRectDirection
    {
        Horizontal,
        Vertical,
    }
}
