/*
 * Provides the game's settings menu window and a popup that lists push-notification toggles. When
 * UISettingMain loads, it finds its child nodes by path and wires click handlers to them. Each
 * time it is shown, it refreshes the token count, decides whether the switch-role button is
 * visible, attaches red points and asks a nested download widget to show itself. That widget
 * follows OnDemandAssetsMgr events and writes either a percentage or a pause key into its text.
 * UISettingNotify fills a recycled vertical list from CNotifySetting ids. Each slot's toggle shows
 * whether its push tag is unblocked and writes the opposite back through TgsHelper.
 */
using GameCommon;
using GameEvent;
using Red;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using Global;
using GARBEZO.Localization;
using GameCommon.Cfg;
using Logic;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(140027711)]
    [UIDescribe("Assets/Res/UI/Prefab/Setting/UISettingMain.prefab", "Window", UILabel.Menu)]
    public class UISettingMain : UIBase
    {
        /// <summary>
        /// Shown only while the player's inner currency is above zero; see ShowInnerCurrency.
        /// </summary>
        protected GameObject mGoToken;

        protected GameObject mGoDownload;

        protected GARBEZOText mGARBEZOTextNum;

        protected GameObject mBtnClose;

        protected GameObject mBtnSetting;

        protected GameObject mBtnRole;

        protected GameObject mBtnLanguage;

        protected GameObject mBtnAICS;

        protected GameObject mBtnAccount;

        protected GameObject mBtnRepair;

        protected GameObject mBtnSwitchRole;

        protected GameObject mBtnNotify;

        /// <summary>
        /// Created on the Download node in OnLoad, and told to show itself by OnShown on every
        /// display of the window.
        /// </summary>
        private OnDemandAssetsDownloadInfo mOnDemandAssetsDownloadInfo;

        #region 脚本工具生成的代码
        /// <summary>
        /// The paths are relative to the window root and must match the prefab hierarchy. Every
        /// field set here is read later by OnShown and the click handlers.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoToken = this.GameObject.FindByFullPath("Root/Token");
            mGoDownload = this.GameObject.FindByFullPath("Download");
            mGARBEZOTextNum = this.GameObject.GetComponent<GARBEZOText>("Root/Token/Num");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/CloseBtn", this.OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/Setting", this.OnBtnSettingTrigger, out mBtnSetting);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/Role", this.OnBtnRoleTrigger, out mBtnRole);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/Language", this.OnBtnLanguageTrigger, out mBtnLanguage);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/AICS", this.OnBtnAICSTrigger, out mBtnAICS);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/Account", this.OnBtnAccountTrigger, out mBtnAccount);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/Repair", this.OnBtnRepairTrigger, out mBtnRepair);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/SwitchRole", this.OnBtnSwitchRoleTrigger, out mBtnSwitchRole);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/ListGrid/Notify", this.OnBtnNotifyTrigger, out mBtnNotify);
        }

        #endregion
        protected override void OnLoad()
        {
            // Must run before AddSingle below, because that call needs mGoDownload to be already
            // found.
            OnAutoLoad();
            // The download widget is registered through this window's WidgetContainer, so it lives
            // with the window rather than being built anew on each show.
            mOnDemandAssetsDownloadInfo = (OnDemandAssetsDownloadInfo)WidgetContainer.AddSingle<OnDemandAssetsDownloadInfo>(mGoDownload);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Read on every show as well as on OnInnerCurrencyChange events, so the count is
            // current even if it changed while the window was hidden.
            ShowInnerCurrency();
            mBtnAccount.SetActive(true);
            // The account button is activated on every show. The switch-role button is hidden only
            // when IsAppleReview returns true.
            if (TgsHelper.Instance.IsAppleReview())
            {
                mBtnSwitchRole.SetActive(false);
            }
            else
            {
                mBtnSwitchRole.SetActive(true);
            }
            // Red points are attached again on each show for the customer-service and bind-account
            // entries.
            mBtnAICS.AddRedPoint(RedPointType.CustomerService, RedPointMode.Point, true);
            mBtnAccount.AddRedPoint(RedPointType.BindAccount, RedPointMode.Point, true);
            // Calls the widget's own Show, which hides the download entry instead when all assets
            // are already downloaded.
            mOnDemandAssetsDownloadInfo.Show();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both handlers are registered with this window as owner, so UnregisterEvent can
            // remove them together.
            EventMgr.I.RegisterEvent(TEventType.OnInnerCurrencyChange, ShowInnerCurrency, this);
            EventMgr.I.RegisterEvent(TEventTypeCCommon.AICSUnreadMessageCount, OnAICSUnreadMessageCount, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every handler this window registered with EventMgr, whatever its
            // event type.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        private void OnAICSUnreadMessageCount()
        {
            // Turns an unread-message count event into a red point refresh for the CustomerService
            // type, which updates the point attached to the AICS button in OnShown.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.CustomerService);
        }

        private void ShowInnerCurrency()
        {
            var payMeta = G.Player.GetMeta<PayMeta>();
            long innerCurrency = payMeta.InnerCurrency;
            // Visibility follows the raw numeric balance, while the label uses the preformatted
            // string. For example, a balance of 0 hides the token node even if a string exists.
            mGoToken.SetActive(innerCurrency > 0);
            // A null display string falls back to empty text.
            mGARBEZOTextNum.text = payMeta.ShowInnerCurrency ?? "";
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnSettingTrigger(GameObject go, PointerEventData data)
        {
            // Opens UISettingGame as a sub-window of this one, passing no data.
            ShowSub<UISettingGame>(null, true, false);
        }

        void OnBtnRoleTrigger(GameObject go, PointerEventData data)
        {
        }

        void OnBtnSwitchRoleTrigger(GameObject go, PointerEventData data)
        {
            // Asks the role switch window to also offer role creation.
            WndMgr.Show<UIRoleSwitch>(new UIRoleSwitchMainData { ShowCreateRole = true });
        }

        void OnBtnNotifyTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UISettingNotify>();
        }

        void OnBtnLanguageTrigger(GameObject arg0, PointerEventData arg1)
        {
            // This window is hidden before the language window opens, so the two are not shown
            // together.
            WndMgr.Hide<UISettingMain>(false);
            WndMgr.Show<UISettingLanguage>();
        }

        void OnBtnAICSTrigger(GameObject arg0, PointerEventData arg1)
        {
            TgsHelper.Instance.ShowAllFaqSections();
        }

        void OnBtnAccountTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UISettingAccount>();
        }

        void OnBtnRepairTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Shows an options box with the Text_Repair_Tips key, passing
            // GameBoot.MarkClearResCache as the option callback.
            UIHelper.ShowMsgBoxOptions(null, "Text_Repair_Tips", GameBootInstall.GameBoot.MarkClearResCache);
        }

        /// <summary>
        /// Download entry bound to the Download node. It shows on-demand asset progress or a pause
        /// key, hides itself on finish and opens UISettingDownload when clicked.
        /// </summary>
        [UINodeDescribe(typeof(UISettingMain), "Download")]
        private class OnDemandAssetsDownloadInfo : UIWidget
        {
            private GARBEZOText mTextProgress;

            public GARBEZOText TextProgress => mTextProgress;

            public OnDemandAssetsDownloadInfo()
            {
            }

            public OnDemandAssetsDownloadInfo(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mTextProgress = mGo.GetComponent<GARBEZOText>("PerTxt");
                // The click listener is on the widget root itself, so a tap anywhere on the entry
                // opens the download window.
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnDownloadTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void OnShow()
            {
                base.OnShow();
                Refresh();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Handlers are added here and removed in UnregisterEvent with the same method
                // groups. The pairs must stay matched, or the manager's events keep referencing
                // this widget.
                OnDemandAssetsMgr.Instance.OnSuspendDownload += OnSuspendDownload;
                OnDemandAssetsMgr.Instance.OnResumeDownload += OnResumeDownload;
                OnDemandAssetsMgr.Instance.OnProgress += OnProgress;
                OnDemandAssetsMgr.Instance.OnFinish += OnFinish;
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                OnDemandAssetsMgr.Instance.OnSuspendDownload -= OnSuspendDownload;
                OnDemandAssetsMgr.Instance.OnResumeDownload -= OnResumeDownload;
                OnDemandAssetsMgr.Instance.OnProgress -= OnProgress;
                OnDemandAssetsMgr.Instance.OnFinish -= OnFinish;
            }

            private void Refresh()
            {
                // Pulls the current sizes from the manager, so the text is correct on show or
                // state change without waiting for the next progress event.
                OnProgress(OnDemandAssetsMgr.Instance.DownloadedSize, OnDemandAssetsMgr.Instance.TotalSize);
            }

            private void OnSuspendDownload()
            {
                Refresh();
            }

            private void OnResumeDownload()
            {
                Refresh();
            }

            private void OnProgress(long downloadedSize, long totalSize)
            {
                // The percentage is shown only while the manager is retrieving. Otherwise the text
                // is set to the pause key whatever the sizes are.
                if (OnDemandAssetsMgr.Instance.IsRetrieving)
                {
                    // A total of 0 gives 0 progress instead of dividing by zero. For example, 999
                    // of 1000 gives 0.999, which floors to "99%", so 100% appears only when the
                    // sizes are equal.
                    float progress = totalSize > 0 ? (float)downloadedSize / totalSize : 0;
                    mTextProgress.text = string.Format("{0}%", Mathf.FloorToInt(progress * 100));
                }
                else
                {
                    mTextProgress.text = "Text_Systrm_Setting_Download_Pause";
                }
            }

            private void OnFinish(bool completed)
            {
                // Hides the entry whether or not the download completed.
                mGo.SetActive(false);
            }

            void OnBtnDownloadTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UISettingDownload>();
            }

            /// <summary>
            /// Hides the base Show. When IsDownloaded is true the entry is hidden, and otherwise it
            /// is shown, which triggers OnShow and Refresh.
            /// </summary>
            public void Show()
            {
                if (OnDemandAssetsMgr.Instance.IsDownloaded)
                {
                    Hide();
                }
                else
                {
                    base.Show();
                }
            }
        }
    }


    [Identifier(1464528719)]
    [UIDescribe("Assets/Res/UI/Prefab/Setting/UISettingNotify.prefab", "Window", UILabel.Popup)]

    public class UISettingNotify : UIBase
    {
        protected GameObject mGoNotifyTemplate;

        protected LoopVerticalScrollRect mLoopVerticalScrollRectListScroll;

        protected GameObject mBtnCloseBtn;

        /// <summary>
        /// Snapshot of CNotifySetting ids taken in ShowUI. ProviderData indexes into it, so it must
        /// be set before any cell refresh.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<int> mIds;

        #region 脚本工具生成的代码
        private void OnAutoLoad()
        {
            mGoNotifyTemplate = this.GameObject.FindByFullPath("Root/Content/ListScroll/ViewPort/NotifyTemplate");
            mLoopVerticalScrollRectListScroll = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/ListScroll");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/CloseBtn", this.OnBtnCloseBtnTrigger, out mBtnCloseBtn);
        }

        #endregion
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Creates the recycling list from the template. Cells are reused, and ProviderData
            // rebinds each one to an index.
            LoopScrollFactory.Create<UISettingNotifySlotItem>(mLoopVerticalScrollRectListScroll, mGoNotifyTemplate, ProviderData, WidgetContainer);

        }

        protected override void OnShown()
        {
            base.OnShown();

            // Ids are reread on every show, so the list reflects the current configuration.
            ShowUI();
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
            EventMgr.I.UnregisterEvent(this);
        }

        void ShowUI()
        {
            mIds = CNotifySetting.Instance.Ids;
            // The total count is set before RefreshCells, so the provider is asked only for
            // indices 0 to Count - 1.
            mLoopVerticalScrollRectListScroll.totalCount = mIds.Count;
            mLoopVerticalScrollRectListScroll.RefreshCells();
        }

        private void ProviderData(UISettingNotifySlotItem item, int index)
        {
            // An out-of-range index leaves the slot with whatever data it had before.
            if (index >= mIds.Count || index < 0)
                return;
            item.BindData(mIds[index]);
        }
        void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        /// <summary>
        /// One reusable row of the notification list: title, description and a toggle for one push
        /// tag.
        /// </summary>
        [UINodeDescribe(typeof(UISettingNotify), "Root/Content/ListScroll/ViewPort/NotifyTemplate")]
        private class UISettingNotifySlotItem : UIWidget
        {
            GARBEZOText mGARBEZOTextTxtTitle;
            GARBEZOText mGARBEZOTextTxtDesc;
            Toggle mToggleToggle;

            public UISettingNotifySlotItem()
            {
            }

            public UISettingNotifySlotItem(GameObject go)
            {
                GameObject = go;
            }


            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;

            public GARBEZOText GARBEZOTextTxtDesc => mGARBEZOTextTxtDesc;


            public Toggle ToggleToggle => mToggleToggle;

            #region 脚本工具生成的代码
            private void OnAutoLoad()
            {
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("txt_title");
                mGARBEZOTextTxtDesc = mGo.GetComponent<GARBEZOText>("txt_desc");
                mToggleToggle = mGo.GetComponent<Toggle>("Toggle");
            }

            #endregion
            /// <summary>
            /// Kept by BindData so the toggle handler knows which tag to update.
            /// </summary>
            string mTagName;
            protected override void OnLoad()
            {
                OnAutoLoad();
                // The listener is added once at load. Rebinding a recycled slot changes only
                // mTagName and the displayed values.
                mToggleToggle.onValueChanged.AddListener(OnToggleToggleTrigger);
            }
            public void BindData(int cfgId)
            {
                var cfg = CNotifySetting.I(cfgId);
                mGARBEZOTextTxtTitle.text = cfg.Title;
                mGARBEZOTextTxtDesc.text = cfg.Desc;
                // Must be assigned before isOn is set, because setting a Unity Toggle's isOn to a
                // new value invokes onValueChanged. That would call the handler with this tag.
                mTagName = cfg.TagName;
                // The toggle is on when the tag is not blocked. For example, a blocked tag shows
                // the toggle off.
                mToggleToggle.isOn = !TgsHelper.Instance.IsBlockPushTag(cfg.TagName);

            }
            void OnToggleToggleTrigger(bool isOn)
            {
                // Inverts the toggle state: switching on unblocks the tag, and switching off
                // blocks it.
                TgsHelper.Instance.SetBlockListMessageTagEnable(mTagName, !isOn);
            }
        }
    }
}
