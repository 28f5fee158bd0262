/*
 * Holds a tile's row and column as a plain value, plus four edge directions numbered 0 to 3 in
 * declared order.
 */
using System.IO.Compression;
using System.Runtime.CompilerServices;
using Framework;
using UnityEngine;

namespace Render.Expedition.Helper
{
    public struct TileCoord
    {
        public int row;
        public int col;
    }

    public enum EdgeType
    {
        HORIZONTAL_LR,
        HORIZONTAL_RL,
        VERTICAL_BT,
        VERTICAL_TB
    }
}
