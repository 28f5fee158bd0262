namespace GARBEZO
{
    public enum EventTriggerType
    {
        Up, Down, Click, BeginDrag, Drag, EndDrag,
        Select, Deselect,

        LongPressBegin, LongPressInProgress, LongPressInterrupt, LongPressEnd,
        /// <summary>
        /// Stays last: its value, 12, counts the triggers above it.
        /// </summary>
        NumEventTrigger,

        // Unity's names for three of the triggers above, as the screens pass them.
        PointerClick = Click,
        PointerDown = Down,
        PointerUp = Up,
    }
}
