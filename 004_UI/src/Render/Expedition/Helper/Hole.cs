/*
 * Pairs a tile matrix range with an integer mark, and defines no behavior.
 */
namespace Render.Expedition.Helper
{
    /// <summary>
    /// 洞
    /// </summary>
    public class Hole
    {
        public TileMatrixRange range;
        public int mark;
    }
}
