/*
 * Generates integer cell coordinates on rings around an origin. GetRoundPoint builds the ring that
 * lies step cells beyond a length × width footprint whose cell (0,0) is at the origin.
 * CalculateBranchPoint produces the four edges as corner pairs, ordered from the side the forward
 * vector points at, and AddRoundPointWithSortPoint fills each chosen edge with its cells.
 * GetRectanglePoints returns a cached square ring of a given radius built by AddRoundPoint.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class AreaRectangleRoundCalculator
    {
        /// <summary>
        /// Square rings keyed by radius, filled lazily and never cleared.
        /// </summary>
        static Dictionary<int, List<Vector3>> rectanglePoints = new Dictionary<int, List<Vector3>>();

        /// <summary>
        /// Walks the square of radius length clockwise, as seen from above with +x right and +z up,
        /// starting at (length, length). Every corner appears once, so radius 1 gives 8 points and
        /// radius n gives 8n; radius 0 yields the origin four times.
        /// </summary>
        static List<Vector3> AddRoundPoint(int length)
        {
            List<Vector3> list = new List<Vector3>() { new Vector3(length, 0, length) };
            //顺序添加方框
            for (int z = length - 1; z > -length; z--)
            {
                list.Add(new Vector3(length, 0, z));
            }

            list.Add(new Vector3(length, 0, -length));
            for (int x = length - 1; x > -length; x--)
            {
                list.Add(new Vector3(x, 0, -length));
            }

            list.Add(new(-length, 0, -length));
            for (int z = -length + 1; z < length; z++)
            {
                list.Add(new Vector3(-length, 0, z));
            }
            list.Add(new(-length, 0, length));
            
            for (int x = -length + 1; x < length; x++)
            {
                list.Add(new Vector3(x, 0, length));
            }
            return list;
        }


        public static void GetRoundPoint(int step, int length, int width, Vector3 forward, List<Vector3Int> list,
            int[] addBranch = null)
        {
            if (addBranch == null)
            {
                addBranch = Branch_F_R_B_L;
            }

            // The pooled corner list lives only inside this using block.
            using (var pool = ListPool<Vector3Int>.Get(out var branchPointList))
            {
                CalculateBranchPoint(step, length, width, forward, branchPointList);
                // Each branch index picks a corner pair. An edge's end corner is left for the next
                // edge, so all four branches close the ring with no repeats, while a subset such
                // as Branch_F leaves out its final corner.
                foreach (int branch in addBranch)
                {
                    //格式：每两个一组
                    var cur = branchPointList[2 * branch];
                    var next = branchPointList[2 * branch + 1];
                    AddRoundPointWithSortPoint(list, cur, next);
                }
            }
        }

        /// <summary>
        /// 计算4个分支点
        /// </summary>
        /// <param name="step"> 范围+几格</param>
        /// <param name="length"> 物品长度的格子数</param>
        /// <param name="width"> 物品宽度的格子数</param>
        /// <param name="forward"> 物品朝向</param>
        /// <param name="branchPointList"></param>
        private static void CalculateBranchPoint(int step, int length, int width, Vector3 forward,
            List<Vector3Int> branchPointList)
        {
            // Corners sit one cell outside the footprint plus step. For length 2, width 1 and step
            // 0 they are ru (2,1), br (2,-1), bl (-1,-1) and lu (-1,1), enclosing cells 0–1 on x
            // and cell 0 on z.
            int frontLength = length + step;
            int rightWidth = width + step;

            //0,0格子视为左下角的格子，起点是前格子的左下角

            Vector3Int ru = new Vector3Int(frontLength, 0, rightWidth);
            Vector3Int br = new Vector3Int(frontLength, 0, -step - 1);
            Vector3Int bl = new Vector3Int(-step - 1, 0, -step - 1);
            Vector3Int lu = new Vector3Int(-step - 1, 0, rightWidth);
            // SignedAngle lies in [-180, 180], so the quarter-turn count runs from -2 to 2, and
            // both 2 and -2 mean facing -z.
            float angle = Vector3.SignedAngle(Vector3.forward, forward, Vector3.up);
            branchPointList.Clear();
            if (branchPointList.Capacity < 8)
                branchPointList.Capacity = 8;
            // Edges are listed so that pair 0 is the side facing forward, followed by right, back
            // and left. Facing +z starts with the +z edge lu→ru, count 1 (facing +x) starts with
            // ru→br, and count -1 (facing -x) starts with bl→lu.
            switch (Mathf.RoundToInt(angle / 90))
            {
                // Any other count leaves the corner list empty.
                default:
                    return;
                case 2:
                case -2:
                    {
                        branchPointList.Add(br);
                        branchPointList.Add(bl);

                        branchPointList.Add(bl);
                        branchPointList.Add(lu);

                        branchPointList.Add(lu);
                        branchPointList.Add(ru);

                        branchPointList.Add(ru);
                        branchPointList.Add(br);
                    }
                    break;
                case 0:
                    {
                        branchPointList.Add(lu);
                        branchPointList.Add(ru);

                        branchPointList.Add(ru);
                        branchPointList.Add(br);

                        branchPointList.Add(br);
                        branchPointList.Add(bl);

                        branchPointList.Add(bl);
                        branchPointList.Add(lu);
                    }
                    break;
                case 1:
                {
                    branchPointList.Add(ru);
                    branchPointList.Add(br);
                    branchPointList.Add(br);
                    branchPointList.Add(bl);
                    branchPointList.Add(bl);
                    branchPointList.Add(lu);
                    branchPointList.Add(lu);
                    branchPointList.Add(ru);
                }
                    break;
                case -1:
                    {
                        branchPointList.Add(bl);
                        branchPointList.Add(lu);

                        branchPointList.Add(lu);
                        branchPointList.Add(ru);

                        branchPointList.Add(ru);
                        branchPointList.Add(br);

                        branchPointList.Add(br);
                        branchPointList.Add(bl);
                    }
                    break;
            }
        }


        /// <summary>
        /// Edge selections for GetRoundPoint, relative to forward: index 0 is front, 1 is right, 2
        /// is back and 3 is left.
        /// </summary>
        public static readonly int[] Branch_F = new int[] { 0 };
        public static readonly int[] Branch_F_R_L = new int[] { 0, 1, 3 };
        public static readonly int[] Branch_F_R_B_L = new int[] { 0, 1, 2, 3 };

        /// <summary>
        /// Adds cur and the cells strictly between cur and next along their shared axis, leaving
        /// next out. For example, (-1,0,1) to (2,0,1) adds x = -1, 0 and 1 at z 1; points that
        /// share neither axis add only cur.
        /// </summary>
        private static void AddRoundPointWithSortPoint(ICollection<Vector3Int> list, Vector3Int cur,
            Vector3Int next)
        {
            list.Add(cur);
            if (cur.x == next.x)
            {
                if (cur.z > next.z)
                {
                    for (int z = cur.z - 1; z > next.z; z--)
                    {
                        list.Add(new Vector3Int(cur.x, 0, z));
                    }
                }
                else
                {
                    for (int z = cur.z + 1; z < next.z; z++)
                    {
                        list.Add(new Vector3Int(cur.x, 0, z));
                    }
                }
            }
            else if (cur.z == next.z)
            {
                if (cur.x > next.x)
                {
                    for (int x = cur.x - 1; x > next.x; x--)
                    {
                        list.Add(new Vector3Int(x, 0, cur.z));
                    }
                }
                else
                {
                    for (int x = cur.x + 1; x < next.x; x++)
                    {
                        list.Add(new Vector3Int(x, 0, cur.z));
                    }
                }
            }
        }

        /// <summary>
        /// A negative radius gives null; otherwise every call for a radius returns the same cached
        /// list instance, so a caller that edits it changes the cache.
        /// </summary>
        public static List<Vector3> GetRectanglePoints(int length)
        {
            if (length < 0)
            {
                return null;
            }

            if (!rectanglePoints.TryGetValue(length, out var list))
            {
                rectanglePoints[length] = AddRoundPoint(length);
                list = rectanglePoints[length];
            }

            return list;
        }
    }
}
