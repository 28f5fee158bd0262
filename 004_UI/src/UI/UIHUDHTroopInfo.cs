/*
 * A HUD element for a troop's hero head. On load it finds the HP slider object, its Slider
 * component and the hero icon by child path, but nothing in this class writes to them afterwards.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIHUDHTroopInfo : HUDUIElement
    {
        private GameObject mGoHPSlider;
        private GARBEZOImage mGARBEZOImageIcon0;
        private Slider mSliderHPSlider;

        public UIHUDHTroopInfo()
        {
            
        }
        
        public UIHUDHTroopInfo(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            // This and mSliderHPSlider point to the same child path, one as a GameObject and one
            // as a Slider.
            mGoHPSlider = mGo.FindByFullPath("Root/HeroHead/HPSlider");
            mGARBEZOImageIcon0 = mGo.GetComponent<GARBEZOImage>("Root/HeroHead/Icon");
            mSliderHPSlider = mGo.GetComponent<Slider>("Root/HeroHead/HPSlider");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
    }
}
