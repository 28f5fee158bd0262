/*
 * Holds an inclusive tile rectangle on the X and Y axes.
 */
namespace Render.Expedition.Helper
{
    public struct TileMatrixRange
    {
        public int beginTileX;
        public int endTileX;

        public int beginTileY;
        public int endTileY;

        /// <summary>
        /// Inverts each range so the first min/max comparison sets both bounds.
        /// </summary>
        public void Reset()
        {
            beginTileX = int.MaxValue;
            endTileX = int.MinValue;

            beginTileY = int.MaxValue;
            endTileY = int.MinValue;
        }
    }
}
