/*
 * A UIData payload: an equip config id, an IIDVal, a RectTransform, and a share flag that defaults
 * to false.
 */
namespace UI
{
    public class UIFixedTermEquipPreviewData: UIData
    {
        public int equipCfgID;
        public Logic.IIDVal idVal;
        public UnityEngine.RectTransform rect;
        public bool isShare = false;
    }
}
