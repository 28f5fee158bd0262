/*
 * A UIData payload: ship id, ship part id, and a RectTransform.
 */
using UnityEngine;

namespace UI
{
    public class UIShipPartEquipOprationData: UIData
    {
        public int shipId;
        public int shipPartId;
        public RectTransform rectTransform;
    }
}
