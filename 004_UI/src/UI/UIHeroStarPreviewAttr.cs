/*
 * Shows one row of an upgrade preview with an affix's name, its current value and the gain from
 * the upgrade. BindData fills all three texts from one AffixImproveData.
 */
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    ///     需手动挂接脚本UIHeroStarPreviewAttrBehaviour
    /// </summary>
    public class UIHeroStarPreviewAttr : UIWidget
    {
        private GARBEZOText mTextAttrTitle;
        private GARBEZOText mTextAttrBefore;
        private GARBEZOText mTextAttrAfter;

        public UIHeroStarPreviewAttr()
        {
        }

        public UIHeroStarPreviewAttr(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextAttrTitle = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_title");
            mTextAttrBefore = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_before");
            mTextAttrAfter = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_after");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(AffixImproveData data)
        {
            mTextAttrTitle.text = UIHelper.GetAffixName(data.affixId);
            mTextAttrBefore.text = UIHelper.GetAffixShowVal(data.affixId, data.fromValue);
            // The after text shows the difference, not the new total: for example, fromValue 100
            // and toValue 150 display 50, formatted with the extra true flag.
            var addValue = data.toValue - data.fromValue;
            mTextAttrAfter.text = UIHelper.GetAffixShowVal(data.affixId, addValue, true);
        }
    }
}
