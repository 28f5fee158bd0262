/*
 * Static vector helpers for gameplay math. Distance, direction and dot product drop the Y axis by
 * default, so they work on the XZ ground plane; one more helper samples a cubic curve into a list
 * of points.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Demo.Game.Utils
{
    public static class Vector3Utils
    {
        /// <summary>
        /// a and b are struct copies, so zeroing Y here leaves the caller's vectors untouched. For
        /// example, (0,5,0) and (3,0,4) give 5 with Y dropped.
        /// </summary>
        public static float GetVector3Dis(Vector3 a, Vector3 b, bool isContainY = false)
        {
            if (!isContainY)
            {
                a.y = 0;
                b.y = 0;
            }

            return Vector3.Distance(a, b);
        }

        public static Vector3 GetVector3Dir(Vector3 a, Vector3 b, bool isContainY = false, bool isNormalized = false)
        {
            var dir = new Vector3(b.x - a.x, isContainY ? b.y - a.y : 0, b.z - a.z);
            return isNormalized ? dir.normalized : dir;
        }

        public static float GetVector3Dot(Vector3 a, Vector3 b, bool isContainY = false)
        {
            return a.x * b.x + (isContainY ? a.y * b.y : 0) + a.z * b.z;
        }

        public static Vector3 CopyVector3(Vector3 v)
        {
            return new Vector3(v.x, v.y, v.z);
        }

        /// <summary>
        /// Samples a cubic Bezier by de Casteljau's repeated lerps. The two inner control points
        /// lie one and two offsets from startPos, and i/100 yields 100 points at t = 0, 0.01 …
        /// 0.99.
        /// </summary>
        public static List<Vector3> BasselLineToos(Vector3 startPos, Vector3 endPos, Vector3 offset)
        {
            var pointList = new List<Vector3>()
            {
                startPos,
                startPos + offset,
                startPos + offset * 2,
                endPos,
            };
            int i = 0;
            List<Vector3> res = new List<Vector3>();
            while (i < 100)
            {
                var temp0 = Vector3.Lerp(pointList[0], pointList[1], i / 100f);
                var temp1 = Vector3.Lerp(pointList[1], pointList[2], i / 100f);
                var temp2 = Vector3.Lerp(pointList[2], pointList[3], i / 100f);
                var temp3 = Vector3.Lerp(temp0, temp1, i / 100f);
                var temp4 = Vector3.Lerp(temp1, temp2, i / 100f);
                var temp5 = Vector3.Lerp(temp3, temp4, i / 100f);
                res.Add(temp5);
                i += 1;
            }

            return res;
        }
    }
}
