/*
 * Fills one hero head image. Hero ID 0 shows a fixed placeholder picked by display key; any other
 * ID loads that hero's head through the hero info helper.
 */
namespace UI
{
    using GARBEZO.UI;
    using UnityEngine;
    using GARBEZO;

    public class UIMailExploreHeroHeadUnit : UIWidget
    {
        private GARBEZOImage mImageHead;

        /* 自动生成 注意不要删 */
        public UIMailExploreHeroHeadUnit() { }
        public UIMailExploreHeroHeadUnit(GameObject go) => this.GameObject = go;
        
        private void OnAutoLoad()
        {
            this.mImageHead = this.mGo.GetComponent<GARBEZOImage>("HeroHeadTemplate/Root/Frame/mask/Img_head");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        /* 自动生成 注意不要删 */
        
        public void Refresh(int heroId){

            // Zero is treated as no hero.
            if (heroId == 0)
            {
                RefreshHead("DK_Img_C_H_0");
            }
            else {
                UIHelper.SetHeroBasicInfo(heroId, null, false, this.mImageHead, null, null, false);
            }
        }

        /// <summary>
        /// Public, so callers can also set the head directly by display key.
        /// </summary>
        public void RefreshHead(string dkHead)
        {
            UIHelper.SetImageWithDisplayKey(this.mImageHead, dkHead);
        }
    }
}
