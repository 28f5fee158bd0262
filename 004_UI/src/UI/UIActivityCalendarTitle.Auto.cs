/*
 * Binds the calendar title widget to its prefab: the constructor stores the root object, and
 * OnAutoLoad, run from OnLoad, caches the two labels under Text1 and Text2.
 */
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
    public partial class UIActivityCalendarTitle
    {
        private GARBEZOText mGARBEZOTextText1;
        private GARBEZOText mGARBEZOTextText2;
        public UIActivityCalendarTitle() {}
        public UIActivityCalendarTitle(GameObject go)
        {
            GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGARBEZOTextText1 = mGo.GetComponent<GARBEZOText>("Text1");
            mGARBEZOTextText2 = mGo.GetComponent<GARBEZOText>("Text2");
        }
    }
}
