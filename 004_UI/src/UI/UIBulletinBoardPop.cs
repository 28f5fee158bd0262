/*
 * Shows one announcement in a popup window. OnLoad looks up the title, body text, banner image and
 * two buttons in the prefab by path. OnShown then fills the body and banner from the announcement
 * passed in the window data. The link button is shown only when the announcement has a link, and
 * clicking it opens that link with Application.OpenURL. The close button closes the window.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;

namespace UI
{
    [Identifier(1256831150)]
    [UIDescribe("Assets/Res/UI/Prefab/BulletinBoard/UIBulletinBoardPop.prefab", "Window", default(UILabel))]
    public class UIBulletinBoardPop : UIBase<UIBulletinBoardPopData>
    {
        protected GARBEZOText mGARBEZOTextTitle;

        protected EmojiText mEmojiTextTextDescribe;

        protected LoadUrIImage mLoadUrIImageBanner;

        //Button
        protected GameObject mBtnUIBtnCommon;

        protected GameObject mBtnBtnClose;

        /// <summary>
        /// OnShown reads the fields resolved here, so the lookups have to succeed before the window
        /// is shown.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Passes the configured default banner together with the announcement's banner URL.
            mLoadUrIImageBanner.SetUrl(Data.mData.content.bannerUrl,CConstCfg.Instance.AnnDefaultBanner);

            // A null or empty link hides the button, so the popup offers nothing to open.
            mBtnUIBtnCommon.SetActive(!string.IsNullOrEmpty(Data.mData.content.link));
            mEmojiTextTextDescribe.text = Data.mData.content.body;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            // Removes any EventMgr handlers still registered for this window, so a closed popup
            // receives no more events.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // The handler checks the link again before opening it, so an empty link is never
            // passed to OpenURL.
            if (!string.IsNullOrEmpty(Data.mData.content.link))
            {
                Application.OpenURL(Data.mData.content.link);
            }
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }


        /// <summary>
        /// Every path is relative to the window root and must match the prefab's hierarchy, so
        /// renaming or moving a node breaks these lookups.
        /// </summary>
        private void OnAutoLoad()
        {
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Animation/Title");
            mEmojiTextTextDescribe = GameObject.GetComponent<EmojiText>("Animation/Desc/Desc/Content/Viewport/Content/TextDescribe");
            mLoadUrIImageBanner = GameObject.GetComponent<LoadUrIImage>("Animation/Banner");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/Desc/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

    }
}
