/*
 * Names an item's four corners, going clockwise from LeftBottom.
 */
namespace GARBEZO.UI
{
    public enum ItemCornerEnum
    {
        LeftBottom,
        LeftTop,
        RightTop,
        RightBottom
    }
}
