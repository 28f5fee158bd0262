/*
 * A UIData payload: a RectTransform, an ArrowDir, and a ship id.
 */
namespace UI
{
    public class UIShipAssemblyPartStarTipsData: UIData
    {
        public UnityEngine.RectTransform rect;
        public ArrowDir arr;
        public int shipId;
    }
}
