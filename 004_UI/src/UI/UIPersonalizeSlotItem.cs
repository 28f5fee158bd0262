/*
 * Displays the regular (non-custom) tile of a personalize list cell: a head image or a frame
 * picture, looked up by config id. Frames the player has not unlocked are darkened. Each click
 * returns the bound data through OnClicked, which the owning template sets.
 */
using DG.Tweening;
using Logic;
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;

namespace UI
{
    public class UIPersonalizeSlotItem : UIWidget
    {
        #region Init
        private GameObject mGoImg;
        private GameObject mGoDarken;
        private GARBEZOImage mGARBEZOImageImg;

        public UIPersonalizeSlotItem() { }
        public UIPersonalizeSlotItem(GameObject go)
        {
            base.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoImg = mGo.FindByFullPath("Mask/Img");
            mGoDarken = mGo.FindByFullPath("Darken");
            mGARBEZOImageImg = this.mGo.GetComponent<GARBEZOImage>("Mask/Img");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnItemTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public Action<IPersonalizeData> OnClicked;

        #endregion Init

        private IPersonalizeData mUIData;
        public void BindData(IPersonalizeData data)
        {
            mUIData = data;
            // The darken overlay is cleared on every bind, so only an unlocked state from the
            // frame branch can leave it off. A locked frame turns it back on there.
            mGoDarken.SetActive(false);
            switch (data.TabType)
            {
                case PersonalTabType.HeadImage:
                    // If the data's class does not match its tab type, binding stops here and the
                    // picture keeps whatever it showed before. mUIData is still replaced.
                    UIPersonalizeImageData personalizeImageData = data as UIPersonalizeImageData;
                    if (personalizeImageData == null)
                    {
                        return;
                    }
                    // A missing config gives an empty display key instead of throwing.
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, CPersonalizeAvatarCfg.I(personalizeImageData.cfgId)?.ImgRes ?? "");
                    break;
                case PersonalTabType.HeadFrame:
                    UIPersonalizeFrameData personalizeFrameData = data as UIPersonalizeFrameData;
                    if (personalizeFrameData == null)
                    {
                        return;
                    }
                    // The overlay is on exactly when the frame is locked.
                    mGoDarken.SetActive(!personalizeFrameData.isUnlock);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, CPersonalizeAvatarFrameCfg.I(personalizeFrameData.cfgId)?.ImgRes ?? "");
                    break;
            }
        }

        private void OnBtnItemTrigger(GameObject go, PointerEventData data)
        {
            // Passes the data even when the bind stopped early on a type mismatch.
            OnClicked?.Invoke(mUIData);
        }
    }
}
