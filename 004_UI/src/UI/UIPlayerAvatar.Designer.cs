using System;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using Services;
using Logic;

namespace UI
{
    public partial class UIPlayerAvatar: UIWidget
    {
        private GameObject mGoIconCustom;
        private GameObject mGoIconCustomBg;
        private GameObject mGoIcon;
        private GameObject mGoLoading;
        private GameObject mGoFrame;
        private GameObject mGoCustom;
        private GARBEZOSpriteRawImage mIconCustom;
        private GARBEZOImage mIconCustomBg;
        private GARBEZOImage mIcon;
        private GARBEZOImage mFrame;
        private GameObject mBtnRoot;

        public UIPlayerAvatar()
        {
        }

        public UIPlayerAvatar(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoIconCustom = this.GameObject.FindByFullPath("Root/Mask/Custom/IconCustom");
            mGoIconCustomBg = this.GameObject.FindByFullPath("Root/Mask/Custom/IconCustomBg");
            mGoIcon = this.GameObject.FindByFullPath("Root/Mask/Icon");
            mGoLoading = this.GameObject.FindByFullPath("Root/Mask/Custom/Loading");
            mGoFrame = this.GameObject.FindByFullPath("Root/Frame");
            mGoCustom = this.GameObject.FindByFullPath("Root/Mask/Custom");
            mIconCustom = this.GameObject.GetComponent<GARBEZOSpriteRawImage>("Root/Mask/Custom/IconCustom");
            mIconCustomBg = this.GameObject.GetComponent<GARBEZOImage>("Root/Mask/Custom/IconCustomBg");
            mIcon = this.GameObject.GetComponent<GARBEZOImage>("Root/Mask/Icon");
            mFrame = this.GameObject.GetComponent<GARBEZOImage>("Root/Frame");
            mBtnRoot = this.GameObject.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger, false);
        }

        public static CustomData EmptyCustomData => new CustomData(CConstCfg.Instance.GeneralHeadImg, CConstCfg.Instance.PlayerAvatarFrameDefault);

        public event Action OnClick;

        public bool ShowDefaultClickPlayerAvatar { get; set; }

        public bool ChangeFrameMaterialDepth { get; set; }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
    }
}
