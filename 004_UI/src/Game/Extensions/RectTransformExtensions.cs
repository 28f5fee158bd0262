/*
 * Reads and writes the geometric center of a RectTransform instead of its pivot point, by
 * offsetting the pivot-based position by a size-scaled pivot difference.
 */
using UnityEngine;

namespace Game.Extensions
{
    public static class RectTransformExtensions
    {
        public static Vector2 GetCenterOffset(this RectTransform trans)
        {
            // E.g. size (200, 100) with pivot (0, 0) gives (100, 50), and a centered pivot gives
            // zero; no scale or rotation is applied.
            return Vector2.Scale(trans.rect.size, Vector2.one * 0.5f - trans.pivot);
        }

        public static Vector2 GetCenterPosition(this RectTransform trans)
        {
            return (Vector2)trans.position + GetCenterOffset(trans);
        }

        public static Vector2 GetCenterLocalPosition(this RectTransform trans)
        {
            return (Vector2)trans.localPosition + GetCenterOffset(trans);
        }

        public static void SetCenterPosition(this RectTransform trans, Vector2 position)
        {
            // Assigning a Vector2 here sets z to 0.
            trans.position = position - GetCenterOffset(trans);
        }

        public static void SetCenterLocalPosition(this RectTransform trans, Vector2 position)
        {
            trans.localPosition = position - GetCenterOffset(trans);
        }
    }
}
