/*
 * Drives a window for an on-demand asset download, reading all of its state from the
 * OnDemandAssetsMgr singleton. Refresh runs when the window is shown and again whenever the
 * manager raises OnFinish. Refresh caches the network type, shows the mobile-data tips, relabels
 * the confirm button and seeds the progress display. While the window is registered, the manager's
 * OnProgress event keeps the slider and labels current. The confirm button closes, suspends or
 * resumes the download according to the same three states that UpdateBtnConfirm uses to pick its
 * label.
 */
using GameCommon;
using Global;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Setting/UISettingDownload.prefab", "Window", UILabel.None)]
    [Identifier(-1494730994)]
    public class UISettingDownload : UIBase
    {
        #region backing fields

        protected GameObject mGoTips;
        protected GameObject mGoSpeed;
        protected GARBEZOText mBtnConfirmText;
        protected Slider mSliderProgress;
        protected GARBEZOText mTextProgress;
        protected GARBEZOText mTextSpeed;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnClose;

        #endregion

        #region fields

        /// <summary>
        /// Set only in Refresh, so it holds the network type from the last show or finish. It is
        /// not live; UpdateBtnConfirm and OnBtnConfirmTrigger both read this cached value.
        /// </summary>
        bool mIsCarrierDataNetwork;

        #endregion

        #region proto functions

        void OnAutoLoad()
        {
            mGoTips      = GameObject.FindByFullPath("Root/Content/Content/Tips");
            mGoSpeed     = GameObject.FindByFullPath("Root/Content/Content/Size");
            mBtnConfirmText = GameObject.GetComponent<GARBEZOText>("Root/Content/BtnConfirm/Text");
            mSliderProgress = GameObject.GetComponent<Slider>("Root/Content/Content/Item/Slider");
            mTextProgress = GameObject.GetComponent<GARBEZOText>("Root/Content/Content/Item/PerTxt");
            mTextSpeed = GameObject.GetComponent<GARBEZOText>("Root/Content/Content/Size/Txt");
            // The out argument fills mBtnConfirm, which UpdateBtnConfirm later activates.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        #endregion

        #region functions

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();

            Refresh();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            Singleton<OnDemandAssetsMgr>.Instance.OnProgress += OnProgress;
            Singleton<OnDemandAssetsMgr>.Instance.OnFinish += OnFinish;
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            Singleton<OnDemandAssetsMgr>.Instance.OnProgress -= OnProgress;
            Singleton<OnDemandAssetsMgr>.Instance.OnFinish -= OnFinish;
        }

        private void Refresh()
        {
            mIsCarrierDataNetwork = Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            // Tips appear only on mobile data while the download is still incomplete.
            mGoTips.SetActive(mIsCarrierDataNetwork && !Singleton<OnDemandAssetsMgr>.Instance.IsDownloaded);
            UpdateBtnConfirm();
            // Calling the progress handler directly fills the slider and labels at once instead of
            // waiting for the manager's first progress event.
            OnProgress(Singleton<OnDemandAssetsMgr>.Instance.DownloadedSize, Singleton<OnDemandAssetsMgr>.Instance.TotalSize);
        }

        private void OnProgress(long downloadedSize, long totalSize)
        {
            // A zero or negative total counts as fully done, which avoids dividing by zero. For
            // example, 5 MB of 20 MB gives 0.25.
            var progress = totalSize > 0 ? (float)downloadedSize / totalSize : 1;
            mSliderProgress.value = progress;

            // Byte counts are divided by 1,048,576, so 5,242,880 becomes "5.00MB".
            var downloadedSizeMB = downloadedSize / (1024f * 1024f);
            var totalSizeMB = totalSize / (1024f * 1024f);
            mTextProgress.text = $"{downloadedSizeMB:F2}MB / {totalSizeMB:F2}MB";

            // The manager's speed is divided by 1024 and shown with a KB/s suffix, so 2048 becomes
            // "2.00KB/s".
            var downloadSpeed = Singleton<OnDemandAssetsMgr>.Instance.DownloadSpeed / 1024.0;
            mTextSpeed.text = LocalizationMgr.Format("Text_Systrm_Setting_Download", $"{downloadSpeed:F2}KB/s");
        }

        private void OnFinish(bool completed)
        {
            // The completed flag is ignored; a full Refresh recomputes every state from the
            // manager.
            Refresh();
        }

        private void UpdateBtnConfirm()
        {
            mBtnConfirm.SetActive(true);

            // The branch order matters: a finished download wins over the retrieving flag.
            if (Singleton<OnDemandAssetsMgr>.Instance.IsDownloaded)
            {
                mBtnConfirmText.text = "Text_Brn_Confirm";
            }
            else if (Singleton<OnDemandAssetsMgr>.Instance.IsRetrieving)
            {
                // While retrieving on mobile data the button offers to pause. On any other network
                // it is a plain confirm, which OnBtnConfirmTrigger treats as close.
                mBtnConfirmText.text = mIsCarrierDataNetwork ? "Text_Systrm_Setting_Download_Pause" : "Text_Brn_Confirm";
            }
            else
            {
                mBtnConfirmText.text = "Text_Systrm_Setting_Download_Start";
            }
        }

        private void OnBtnConfirmTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Follows the same branch order as UpdateBtnConfirm so that each action matches its
            // label.
            if (Singleton<OnDemandAssetsMgr>.Instance.IsDownloaded)
            {
                CloseSelf();
                return;
            }

            if (Singleton<OnDemandAssetsMgr>.Instance.IsRetrieving)
            {
                if (!mIsCarrierDataNetwork)
                {
                    CloseSelf();
                    return;
                }

                Singleton<OnDemandAssetsMgr>.Instance.SuspendDownload();
            }
            else
            {
                Singleton<OnDemandAssetsMgr>.Instance.ResumeDownload();
            }

            // Relabels after suspend or resume, using whatever state the manager now reports.
            UpdateBtnConfirm();
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
