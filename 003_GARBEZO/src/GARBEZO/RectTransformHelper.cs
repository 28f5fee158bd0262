using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Sizes and bounds of a RectTransform, in its own units or in world space (from its world
    /// corners, so rotation and scale are included).
    /// </summary>
    public static class RectTransformHelper
    {
        private static readonly Vector3[] sCorners = new Vector3[4];

        /// <summary>
        /// The transform as a RectTransform, or null when it is a plain Transform.
        /// </summary>
        public static RectTransform AsRectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }

        public static float GetWidth(this RectTransform rectTransform)
        {
            return rectTransform.rect.width;
        }

        public static float GetHeight(this RectTransform rectTransform)
        {
            return rectTransform.rect.height;
        }

        public static Vector2 GetSize(this RectTransform rectTransform)
        {
            return rectTransform.rect.size;
        }

        /// <summary>
        /// Gives the rect this size whatever its anchors, growing or shrinking around its pivot.
        /// </summary>
        public static void SetSize(this RectTransform rectTransform, Vector2 size)
        {
            var delta = size - rectTransform.rect.size;
            var pivot = rectTransform.pivot;
            rectTransform.offsetMin -= new Vector2(delta.x * pivot.x, delta.y * pivot.y);
            rectTransform.offsetMax += new Vector2(delta.x * (1f - pivot.x), delta.y * (1f - pivot.y));
        }

        /// <summary>
        /// The world-space box around the rect's corners.
        /// </summary>
        public static Rect GetWorldRect(this RectTransform rectTransform)
        {
            rectTransform.GetWorldCorners(sCorners);
            float minX = sCorners[0].x, maxX = sCorners[0].x, minY = sCorners[0].y, maxY = sCorners[0].y;
            for (int i = 1; i < 4; i++)
            {
                minX = Mathf.Min(minX, sCorners[i].x);
                maxX = Mathf.Max(maxX, sCorners[i].x);
                minY = Mathf.Min(minY, sCorners[i].y);
                maxY = Mathf.Max(maxY, sCorners[i].y);
            }
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public static float GetWidthInWorldSpace(this RectTransform rectTransform)
        {
            return GetWorldRect(rectTransform).width;
        }

        public static float GetHeightInWorldSpace(this RectTransform rectTransform)
        {
            return GetWorldRect(rectTransform).height;
        }

        public static void GetXBounds(this RectTransform rectTransform, out float minX, out float maxX)
        {
            var rect = GetWorldRect(rectTransform);
            minX = rect.xMin;
            maxX = rect.xMax;
        }
    }
}
