/*
 * Binds the VIP shop window's fields to nodes of its loaded prefab by fixed hierarchy paths, so
 * the rest of UIVipShop can use them directly. OnAutoLoad must run before any of these fields is
 * read, and OnLoad calls it first.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace UI
{
    public partial class UIVipShop: UIBase<UIShopTabData>
    {
        protected GameObject mGoUIShopTemplate;
        protected GameObject mGoTime;
        protected GARBEZOText mTextTime;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOImage mImageBg;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected Utils.EffectDisplay mEffectDisplayRole;  
        private void OnAutoLoad()
        {
            // The template row sits under the scroll's content and is handed to the loop scroll
            // factory as the prototype for item cells.
            mGoUIShopTemplate = GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/Content/UIShopTemplate");
            mGoTime = GameObject.FindByFullPath("Root/Top/Time");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt_time");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/LoopScroll");
            mImageBg = GameObject.GetComponent<GARBEZOImage>("Root/bg");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/txt_title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/txt_desc");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/HeroMask/Role");
        }
    }
}
