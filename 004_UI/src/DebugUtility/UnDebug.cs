/*
 * Two DrawUtility back ends for debug lines. GizmosDrawer draws through Gizmos, and its Color
 * reads and writes the shared Gizmos.color; its polygon fill does nothing. DebugDrawer draws timed
 * lines with Debug.DrawLine, using its own color and a duration that nested PushDuration and
 * PopDuration pairs save and restore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace DebugUtility
{
    public class GizmosDrawer : DrawUtility
    {
        public override void DrawLine(Vector3 start, Vector3 end)
        {
            Gizmos.DrawLine(start, end);
        }

        protected override void FillPolygon(Vector3[] vertices)
        {
        }

        public override Color Color
        {
            get => Gizmos.color;
            set => Gizmos.color = value;
        }
    }

    public class DebugDrawer : DrawUtility
    {
        public float duration { get; set; } = 0.033f;
        public override Color Color { get; set; } = DrawUtility.DefaultColor;

        protected Stack<float> _durationStack = new Stack<float>();

        public void PushDuration(float duration)
        {
            _durationStack.Push(this.duration);
            this.duration = duration;
        }

        public void PopDuration()
        {
            // With an empty stack the current duration is kept, so an extra pop changes nothing.
            duration = _durationStack.Count > 0 ? _durationStack.Pop() : duration;
        }

        public override void DrawLine(Vector3 start, Vector3 end)
        {
            Debug.DrawLine(start, end, Color, duration);
        }
    }
}
