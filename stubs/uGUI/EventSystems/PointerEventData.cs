// Stand-in for Unity's uGUI UnityEngine.EventSystems.PointerEventData (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>A touch or mouse event: where it is, where it was pressed, and what it hit.</summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            button = InputButton.Left;
        }

        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        /// <summary>The camera of the canvas that was pressed (null for a screen-space overlay canvas).</summary>
        public Camera pressEventCamera
        {
            get
            {
                var module = pointerPressRaycast.module;
                return module != null ? module.eventCamera : null;
            }
        }
    }
}
