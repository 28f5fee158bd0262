namespace UI
{
    /// <summary>
    /// Child indexes for UIHelper.SetScrollViewToTargetPosition: LEFT is the first child, RIGHT lies
    /// past the last one, which the helper snaps to the end of the scroll view.
    /// </summary>
    public static class TargetScrollPos
    {
        public const int LEFT = 0;
        public const int RIGHT = int.MaxValue;
    }
}
