/*
 * Extends Unity's Rect with a segment hit test. A segment counts as touching the rect when either
 * endpoint lies inside it, or when it properly crosses either diagonal of the rect, judged by
 * cross-product side tests. Segment is a plain start/end pair that feeds the same test.
 */
using UnityEngine;

namespace GameCommon.Geo {
    /// <summary>
    /// Rect扩展
    /// </summary>
    public static class RectEx {
        public static bool RectIntersects(this Rect rect, Segment segment) {
            return rect.RectIntersects(segment.Start, segment.End);
        }

        /// <summary>
        /// 判断segment是否与rect相交
        /// </summary>
        public static bool RectIntersects(this Rect rect, Vector2 start, Vector2 end) {
            // Contains catches segments that start or end inside the rect. A segment with both
            // ends outside must cross a diagonal to pass through, so the two diagonal tests cover
            // that case.
            if (rect.Contains(start) || rect.Contains(end)) {
                return true;
            }

            // 判断是否相交
            return SegmentIntersects(new Vector2(rect.xMin, rect.yMin), new Vector2(rect.xMax, rect.yMax), start, end)
                   || SegmentIntersects(new Vector2(rect.xMax, rect.yMin), new Vector2(rect.xMin, rect.yMax), start, end);
        }

        /// <summary>
        /// Two segments cross when the endpoints of each fall on opposite sides of the other's
        /// line. Because IsLeft is strict, a point exactly on a line counts as not-left.
        /// </summary>
        private static bool SegmentIntersects(Vector2 start, Vector2 end, Vector2 start2, Vector2 end2) {
            return IsLeft(start, end, start2) != IsLeft(start, end, end2)
                   && !(IsLeft(start2, end2, start) == IsLeft(start2, end2, end));
        }

        private static bool IsLeft(Vector2 start, Vector2 end, Vector2 v) {
            return (start.x - v.x) * (end.y - v.y) - (start.y - v.y) * (end.x - v.x) > 0;
        }
    }

    public struct Segment {
        public Vector2 Start { get; set; }
        public Vector2 End { get; set; }

        public Segment(Vector2 start, Vector2 end) {
            Start = start;
            End = end;
        }
    }
}
