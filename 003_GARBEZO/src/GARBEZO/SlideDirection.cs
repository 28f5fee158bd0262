/*
 * Four slide directions; LeftToRight is 0 and so the default value.
 */
namespace GARBEZO
{
    public enum SlideDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }
    
}
