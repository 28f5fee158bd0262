/*
 * A UIData payload: a config id, a long num, and a RectTransform.
 */
using UnityEngine;

namespace UI
{
    public class UIShipEquipMaterialAutoCompositePopData: UIData
    {
        public int cfgId;
        public long num;
        public RectTransform rectTransform;
    }
}
