/*
 * Describes a rectangular block of grid cells at one level and turns it into a world-space Rect
 * using the tile config's grid size and coordinate offset. CollectTiles walks every cell in the
 * block, keeps each distinct tile once by ID, points that tile's Region back at this region, and
 * orders the result by descending Priority for Tiles to expose.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using UnityEngine;

namespace Extend
{
    public class ExpdRegion
    {
        private ExpdTileConfig mExpdTileConfig;
        private int X { get; }
        private int Y { get; }
        private int Width { get; }
        private int Height { get; }
        public int Level { get; }
        public ExpdRegion(ExpdTileConfig tileConfig, int x, int y, int width, int height, int level)
        {
            mExpdTileConfig = tileConfig;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Level = level;
        }

        public Rect Rect
        {
            get
            {
                var gridSize = mExpdTileConfig.gridSize;
                mExpdTileConfig.GetCoordOffset(out var offsetX, out var offsetZ);
                // Cell coordinates are scaled by gridSize and then shifted by the config offset;
                // with gridSize 10, offset (5, 0), X=2, Y=3, W=4, H=1 this gives Rect(25, 30, 40,
                // 10).
                return new Rect(X * gridSize + offsetX, Y * gridSize + offsetZ, Width * gridSize, Height * gridSize);
            }
        }

        private List<StaticExpdTile> mTiles = new();
        public IReadOnlyList<StaticExpdTile> Tiles => mTiles;

        public void CollectTiles()
        {
            mTiles.Clear();
            using var _ = HashSetPool<int>.Get(out var tileIds);
            
            mTiles = new();
            for (var i = 0; i < Width; i++)
            {
                for (var j = 0; j < Height; j++)
                {
                    var tile = mExpdTileConfig.GetTile(X + i, Y + j);
                    // HashSet.Add returns false for an ID it already holds, so a tile that covers
                    // several cells is added and re-parented only once.
                    if (tileIds.Add(tile.ID))
                    {
                        tile.Region = this;
                        mTiles.Add(tile);
                    }
                }
            }
            // The comparer subtracts a's priority from b's, so priorities 1, 5, 3 end up ordered
            // 5, 3, 1.
            mTiles.Sort((a, b) => b.Priority - a.Priority);
        }

        public override string ToString()
        {
            return $"L:{Level} X:{X} Y:{Y} W:{Width} H:{Height}";
        }
    }
}
