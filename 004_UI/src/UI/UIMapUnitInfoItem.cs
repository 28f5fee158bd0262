/*
 * Renders one row of map unit info: a left label, a right label and an effect object, all taken
 * from a UIMapUnitInfoItemData. Show stores the data and redraws it through RefreshView. The right
 * label shows cached union info when UnionID is positive and the plain right string otherwise.
 */
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(typeof(UIMapUnitInfo), "Root/Info/UIMapUnitInfoItem")]
    public class UIMapUnitInfoItem : UIWidget
    {
        private GameObject mGoEffectScout;
        private GARBEZO.UI.GARBEZOText mTextLeft;
        private GARBEZO.UI.GARBEZOText mTextRight;

        private UIMapUnitInfoItemData mData;

        public UIMapUnitInfoItem()
        {
        }

        public UIMapUnitInfoItem(GameObject go)
        {
            GameObject = go;
        }

        #region ExtraUIBind
        private void OnAutoLoad()
        {
            mGoEffectScout = mGo.FindByFullPath("EffectRoot").gameObject;
            mTextLeft = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("TextLeft");
            mTextRight = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("TextRight");
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Call this only after OnLoad has run, because RefreshView writes to the children that
        /// OnAutoLoad binds.
        /// </summary>
        public void Show(UIMapUnitInfoItemData data)
        {
            base.Show();

            mData = data;

            RefreshView();
        }

        private void RefreshView()
        {
            mTextLeft.text = mData.StrLeft;
            
            if (mData.UnionID > 0)
            {
                // The label is cleared before the union lookup, so it starts empty rather than
                // keeping text from an earlier Show.
                mTextRight.text = "";
                UIHelper.ShowUnionBasicCacheInfo(mData.UnionID, mTextRight);
            }
            else
            {
                mTextRight.text = mData.StrRight;
            }

            // When PlayEffect is false the effect object is hidden, so a row reused from an
            // earlier Show does not keep an effect that is already playing.
            if (mData.PlayEffect)
            {
                mGoEffectScout.Reactivate();
            }
            else
            {
                mGoEffectScout.SetActive(false);
            }
        }
    }
}
