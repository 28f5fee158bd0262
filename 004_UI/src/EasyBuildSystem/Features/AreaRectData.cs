/*
 * Holds a rectangle's minimum corner and its size, given either in cells or in world units;
 * SetPerSize fills in the other form once the cell size is known.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public struct AreaRectData
    {
        public Vector3 Min;
        private Vector2Int GSize;
        private Vector2 Size;
        public int GL => GSize.x;
        public int GW => GSize.y;


        private Vector2 perSize;
        public float L => Size.x;
        public float W => Size.y;

        public AreaRectData(Vector3 min, int gl, int gw)
        {
            Min = min;
            GSize = new Vector2Int(gl, gw);
            Size = default;

            perSize = default;
        }


        public AreaRectData(Vector3 min, float l, float w)
        {
            Min = min;
            GSize = default;
            Size = new Vector2(l, w);

            perSize = default;
        }

        /// <summary>
        /// With only a cell size, (3, 2) cells at (0.5, 1) gives a world size of (1.5, 2). With a
        /// world size, (2.4, 1) at (1, 0.5) rounds to (2, 2) cells. Nothing changes while both
        /// sizes are still default.
        /// </summary>
        public void SetPerSize(float perL, float perW)
        {
            if (perSize.x == perL && perSize.y == perW)
                return;

            if (Size == default && GSize != default)
            {
                Size.x = GSize.x * perL;
                Size.y = GSize.y * perW;
                return;
            }

            if (Size != default)
            {
                GSize.x = Mathf.RoundToInt(Size.x / perL);
                GSize.y = Mathf.RoundToInt(Size.y / perW);
            }
        }
    }
}
