/*
 * Wraps a material slot GameObject and fetches its ItemUnitView during OnLoad. Nothing else is
 * defined here, and the view field stays null until OnLoad runs.
 */
using Logic;
using GARBEZO;
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using alteria;
    using GARBEZO.UI;

    public class HeroImproveMaterial : UIWidget
    {
        #region UI
        private ItemUnitView mItemUnitViewItem = null;

        private void OnAutoLoad()
        {
            mItemUnitViewItem = mGo.GetComponent<ItemUnitView>("");
        }
        #endregion

        #region 构造/析构
        public HeroImproveMaterial()
        {

        }

        public HeroImproveMaterial(GameObject go)
        {
            GameObject = go;
        }
        #endregion
        #region UIBase
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #endregion
    }
}
