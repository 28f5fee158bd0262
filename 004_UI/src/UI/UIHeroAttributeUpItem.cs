/*
 * Displays one attribute change as a title with before and after values. The affix overload fills
 * the icon and texts from an AffixImproveData through UIHelper lookups and shows the icon. The
 * string overload takes ready-made texts and hides the icon.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIHeroAttributeUpItem: UIWidget
    {
        private GARBEZOText mTextTitle;
        private GARBEZOText mTextValueBefore;
        private GARBEZOImage mImageIcon;
        private GARBEZOText mTextValueAfter;
        
        // Constructors
        public UIHeroAttributeUpItem() {}
        public UIHeroAttributeUpItem(GameObject go)
        {
            GameObject = go;
        }
        private void OnAutoLoad()
        {
            mTextTitle = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("title");
            mTextValueBefore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("FuncValueBefore");
            mImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("FuncIcon");
            mTextValueAfter = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("FuncValueAfter");
        }        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Each overload sets the icon's active state itself, so a reused item shows the right
        /// state whichever overload filled it last.
        /// </summary>
        public void Show(AffixImproveData data)
        {
            mImageIcon.gameObject.SetActive(true);
            UIHelper.SetImageWithDisplayKey(mImageIcon, UIHelper.GetNumericIconDisplayKey(data.attrId));
            mTextTitle.text = UIHelper.GetAffixName(data.affixId);
            mTextValueBefore.text = UIHelper.GetAffixShowVal(data.affixId, data.fromValue);
            mTextValueAfter.text = UIHelper.GetAffixShowVal(data.affixId, data.toValue);
        }

        public void Show(string title, string valueBefore, string valueAfter)
        {
            mImageIcon.gameObject.SetActive(false);
            mTextTitle.text = title;
            mTextValueBefore.text = valueBefore;
            mTextValueAfter.text = valueAfter;
        }
    }
}
