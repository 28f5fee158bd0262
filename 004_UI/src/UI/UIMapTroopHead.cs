/*
 * Shows a hero's head portrait inside a troop frame. BindData draws the hero's portrait and
 * BindSkinData the hero's skin portrait, each first showing the widget if it is hidden; an ID of 0
 * or less shows the general head image from CConstCfg instead. RefreshHeadImg sets the image
 * straight from a display key.
 */
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace UI
{
    public class UIMapTroopHead : UIWidget
    {

        /// <summary>
        /// 初始构造函数
        /// </summary>
        public UIMapTroopHead()
        {
        }

        /// <summary>
        /// 通过现成的GO构造
        /// </summary>
        public UIMapTroopHead(GameObject go)
        {
            // Wraps an existing object; the component lookups in OnAutoLoad then read from it.
            this.GameObject = go;
        }

        /// <summary>
        /// 自动获取组件引用
        /// </summary>
        private void OnAutoLoad()
        {
            mGARBEZOImageImgHead = mGo.GetComponent<GARBEZOImage>("Root/Frame/mask/Img_head");
            mSliderHPSlider = mGo.GetComponent<Slider>("Root/Frame/HPSlider");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(int heroId, float percent = 1f)
        {
            if (!IsActive)
            {
                Show();
            }
            // An ID of 0 or less means no specific hero.
            if (heroId > 0)
            {
                UIHelper.SetHeroBasicInfo(heroId, null, false, mGARBEZOImageImgHead, null, null, false);
            }
            else
            {
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgHead, CConstCfg.Instance.GeneralHeadImg);
            }
        }
        public void BindSkinData(int heroId, float percent = 1f)
        {
            if (!IsActive)
            {
                Show();
            }
            // Same fallback as BindData, but the portrait comes from the hero's skin.
            if (heroId > 0)
            {
                UIHelper.SetHeroSkinBasicInfo(heroId, null, false, mGARBEZOImageImgHead, null, null, false);
            }
            else
            {
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgHead, CConstCfg.Instance.GeneralHeadImg);
            }
        }
        /// <summary>
        /// Skips the hero lookup and sets the portrait from the given display key.
        /// </summary>
        public void RefreshHeadImg(string dk)
        {
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgHead, dk);
        }


        #region 脚本工具生成的代码
        private GARBEZOImage mGARBEZOImageImgHead;
        private Slider mSliderHPSlider;
        #endregion
    }
}
