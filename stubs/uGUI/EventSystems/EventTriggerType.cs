// Stand-in for Unity's uGUI UnityEngine.EventSystems.EventTriggerType (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>The kinds of event an EventTrigger can answer, in Unity's order.</summary>
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        Drop = 6,
        Scroll = 7,
        UpdateSelected = 8,
        Select = 9,
        Deselect = 10,
        Move = 11,
        InitializePotentialDrag = 12,
        BeginDrag = 13,
        EndDrag = 14,
        Submit = 15,
        Cancel = 16
    }
}
