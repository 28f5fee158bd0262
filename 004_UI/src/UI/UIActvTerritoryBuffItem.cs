/*
 * Row widget that shows one affix: its name on the left and its formatted value on the right. The
 * two text nodes are found in OnLoad, so BindData works only after the widget has loaded.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    public class UIActvTerritoryBuffItem : UIWidget
    {
        private GARBEZOText mGARBEZOTextLeft;
        private GARBEZOText mGARBEZOTextRight;

        public UIActvTerritoryBuffItem()
        {
        }

        public UIActvTerritoryBuffItem(GameObject go)
        {
            this.GameObject = go;
        }


        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// The last argument to GetAffixShowVal is fixed to true for every row.
        /// </summary>
        public void BindData(int affixId, long affixVal)
        {
            mGARBEZOTextLeft.text = UIHelper.GetAffixName(affixId);
            mGARBEZOTextRight.text = UIHelper.GetAffixShowVal(affixId, affixVal, true);
        }

        private void OnAutoLoad()
        {
            mGARBEZOTextLeft = mGo.GetComponent<GARBEZOText>("TextLeft");
            mGARBEZOTextRight = mGo.GetComponent<GARBEZOText>("TextRight");
        }
    }
}
