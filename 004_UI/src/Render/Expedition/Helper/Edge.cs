/*
 * Two Vector2 endpoints of a segment; being a struct, an Edge is copied on assignment.
 */
using UnityEngine;

namespace Render.Expedition.Helper
{
    public struct Edge
    {
        public Vector2 start;
        public Vector2 end;
    }
}
