/*
 * Four list arrangement directions, plus SnapStatus, whose NoTargetSet is pinned at 0 and so is
 * its default.
 */
namespace GARBEZO.UI
{
    public enum ListItemArrangeType
    {
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft
    }
    
    public enum SnapStatus
    {
        NoTargetSet = 0,
        TargetHasSet,
        SnapMoving,
        SnapMoveFinish
    }
}
