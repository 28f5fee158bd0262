using System.Collections.Generic;
using UnityEngine;

namespace DebugUtility
{
    /// <summary>
    /// Base of the debug drawers: shapes are built from DrawLine in the drawer's current Color,
    /// which PushColor/PopColor save and restore like brackets. G draws with Gizmos.
    /// </summary>
    public abstract class DrawUtility
    {
        public static readonly Color DefaultColor = Color.white;

        public static readonly DrawUtility G = new GizmosDrawer();

        private const int CIRCLE_SEGMENTS = 32;

        private readonly Stack<Color> mColorStack = new Stack<Color>();

        public abstract Color Color { get; set; }

        public abstract void DrawLine(Vector3 start, Vector3 end);

        /// <summary>
        /// Drawers that cannot fill draw the outline.
        /// </summary>
        protected virtual void FillPolygon(Vector3[] vertices)
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                DrawLine(vertices[i], vertices[(i + 1) % vertices.Length]);
            }
        }

        public void PushColor(Color color)
        {
            mColorStack.Push(Color);
            Color = color;
        }

        public void PopColor()
        {
            Color = mColorStack.Count > 0 ? mColorStack.Pop() : Color;
        }

        /// <summary>
        /// A circle in the XZ plane around center.
        /// </summary>
        public void DrawCircle(Vector3 center, float radius)
        {
            var prev = center + new Vector3(radius, 0f, 0f);
            for (int i = 1; i <= CIRCLE_SEGMENTS; i++)
            {
                float angle = i * Mathf.PI * 2f / CIRCLE_SEGMENTS;
                var next = center + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
                DrawLine(prev, next);
                prev = next;
            }
        }
    }
}
