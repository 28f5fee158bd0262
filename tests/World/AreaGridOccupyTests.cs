using EasyBuildSystem.Features;
using UnityEngine;
using Xunit;

namespace Tests.World
{
    // The home-building placement rule: a piece may go only where every cell it covers is free.
    public class AreaGridOccupyTests
    {
        private static AreaGridOccupyCalculator Grid(int l, int w)
        {
            var grid = new AreaGridOccupyCalculator();
            grid.SetBase(new Vector3(10, 0, 20), new Vector2Int(l, w), new Vector2(1, 1));
            return grid;
        }

        [Fact]
        public void OverlappingPiecesKeepCellsTakenUntilBothAreRemoved()
        {
            var grid = Grid(6, 6);
            var a = new Vector3(11, 5, 21);
            grid.AddGridState(a, 2, 2);                          // cells x 1..2, z 1..2 (height ignored)
            grid.AddGridState(new Vector3(12, 0, 22), 2, 2);     // cells x 2..3, z 2..3: overlaps at (2,2)

            Assert.Equal(2, grid.GridState[2, 2]);
            Assert.False(grid.CheckState(new Vector3(13, 0, 23), 1f, 1f));
            Assert.True(grid.CheckState(new Vector3(14, 0, 20), 2f, 2f));
            // A footprint drifting less than 0.2 of a cell into a taken cell still fits beside it.
            Assert.True(grid.CheckState(new Vector3(13.9f, 0, 22), 2.05f, 1f));
            // Beyond that tolerance a start floors and an end ceils, so a partly covered cell counts.
            Assert.False(grid.CheckState(new Vector3(13.5f, 0, 22), 1f, 1f));

            grid.RemoveGridState(a, 2, 2);
            Assert.Equal(1, grid.GridState[2, 2]);
            Assert.True(grid.CheckState(a, 1f, 1f));
            Assert.False(grid.CheckState(new Vector3(12, 0, 22), 1f, 1f));
        }

        [Fact]
        public void PieceOverTheEdgeMarksOnlyInsideButNeverFits()
        {
            var grid = Grid(3, 3);
            grid.AddGridState(new Vector2Int(2, 2), new Vector2Int(2, 2));

            Assert.Equal(1, grid.GridState[2, 2]);
            Assert.False(grid.CheckState(new Vector3(12, 0, 10), 1f, 1f));   // z below the grid
            Assert.False(grid.CheckState(new Vector3(11, 0, 21), 3f, 1f));   // runs past x = 3
            Assert.True(grid.CheckState(new Vector3(10, 0, 20), 2f, 3f));

            // Another grid's counts merge in at its offset rounded to whole cells.
            var other = new AreaGridOccupyCalculator();
            other.SetBase(new Vector3(11.002f, 0, 20), new Vector2Int(1, 1), new Vector2(1, 1));
            other.AddGridState(Vector2Int.zero, Vector2Int.one);
            grid.AddCalculator(other);
            Assert.Equal(1, grid.GridState[1, 0]);
            Assert.False(grid.CheckState(new Vector3(10, 0, 20), 2f, 1f));
        }
    }
}
