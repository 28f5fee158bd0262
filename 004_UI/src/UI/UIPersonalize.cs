/*
 * Runs the player personalization window, which has two tabs: head image and head frame. Both tabs
 * share one recycled list, one avatar preview and one selection field. A tab click rebuilds the
 * list data from config and resets the selection to the player's stored value. Clicking a cell
 * updates the selection and the preview. Confirm sends the change request for whichever tab is
 * current. Choosing the custom head image (cfg id 0) starts an external image pick. The two
 * CustomHeadImage events then drive the upload spinner and the final result. The result can
 * confirm the change automatically.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using System;
using System.Collections.Generic;
using GARBEZO.Localization;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-380864174)]
    [UIDescribe("Assets/Res/UI/Prefab/Player/UIPersonalize.prefab", "Window", UILabel.None)]
    public class UIPersonalize : UIBase
    {
        #region Init
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoPersonalizeTemplate;
        protected GameObject mGoPreview;
        protected GameObject mGoUnloadLoading;
        protected GameObject mGoFramState;
        protected GameObject mGoProperty;
        protected GameObject mGoPower;
        protected TabGroupController mTabGroupControllerBtn;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;
        protected GARBEZOText mTextFramState;
        protected GARBEZOText mGARBEZOTextPropertyDesc;
        protected GARBEZOText mPowerText;
        protected GameObject mBtnClose;
        protected GameObject mBtnConfirm;

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = this.GameObject.FindByFullPath("Root/Content/Preview/UIPlayerAvatar");
            mGoPersonalizeTemplate = this.GameObject.FindByFullPath("Root/Content/List/Scroll View/Viewport/PersonalizeTemplate");
            mGoPreview = this.GameObject.FindByFullPath("Root/Content/Preview");
            mGoUnloadLoading = this.GameObject.FindByFullPath("Root/Content/Preview/UnloadLoading");
            mGoFramState = this.GameObject.FindByFullPath("Root/Content/FramState");
            mGoProperty = this.GameObject.FindByFullPath("Root/Content/Property");
            mGoPower = this.GameObject.FindByFullPath("Root/Content/Power");
            mTabGroupControllerBtn = this.GameObject.GetComponent<TabGroupController>("Root/Content/Btn");
            mLoopVerticalScrollRectScrollView = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/List/Scroll View");
            mTextFramState = this.GameObject.GetComponent<GARBEZOText>("Root/Content/FramState");
            mGARBEZOTextPropertyDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Property/PropertyDesc");
            mPowerText = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Power/Txt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btn", OnBtnConfirmTrigger, out mBtnConfirm);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The check callback gates each tab by its unlock state. The click callback switches
            // the tab and rebuilds the list.
            mTabGroupControllerBtn.AddAnyButtonClickEvent(OnClickTab);
            mTabGroupControllerBtn.AddAnyButtonCheckEvent(OnPersonalizeButtonCheck);

            // The loop scroll creates cells from the template and calls ProviderData for each
            // index that becomes visible.
            LoopScrollFactory.Create<UIPersonalizeTemplateSlotItem>(mLoopVerticalScrollRectScrollView,
                   mGoPersonalizeTemplate, ProviderData);
            this.mAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);

        }

        protected override void OnShown()
        {
            base.OnShown();
            var playerMeta = G.Player.GetMeta<BasicMeta>();
            // The stored head image is loaded as the selection before switching tabs. OnClickTab
            // then reloads it for the head image tab.
            this.mSelectedCfgId = playerMeta.PlayerHeadCfgId;
            this.mSelectedCustomHeadUrl = playerMeta.CustomHeadUrl;
            
            mTabGroupControllerBtn.SwitchTab((int)PersonalTabType.HeadImage, true);
            mAvatar.Show(G.PlayerID);
            SetLoadingProgress(false);
        }

        protected override void OnHidden()
        {
            // This clears the spinner flag and stops the frame countdown, so no timer keeps
            // writing to the label while the window is hidden.
            SetLoadingProgress(false);
            UIHelper.StopTiming(mTextFramState);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The user-select event marks the start of an upload, and the upload-complete event
            // delivers its success flag and path.
            EventMgr.I.RegisterEvent(TEventType.CustomHeadImageUserSelectComplete, this.OnUserSelectComplete, this);
            EventMgr.I.RegisterEvent<bool,string>(TEventType.CustomHeadImageUserUploadComplete, this.OnPickCameraUploadComplete, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion Init

        #region tab common

        /// <summary>
        /// Id of the custom head image entry. It also serves as its sort order, and the list cell
        /// uses 0 to pick the custom tile.
        /// </summary>
        private const int CUSTOM_HEAD_IMAGE_CFG_ID = 0;
        private List<UIPersonalizeImageData> mPersonalizeImageDatas = new List<UIPersonalizeImageData>();
        private List<UIPersonalizeFrameData> mPersonalizeFrameDatas = new List<UIPersonalizeFrameData>();
        /// <summary>
        /// The list the scroll view reads from. It holds the image entries or the frame entries of
        /// the current tab, never both.
        /// </summary>
        private List<IPersonalizeData> mCurrentDatas = new List<IPersonalizeData>();

        /// <summary>
        /// True while a custom head image upload is in progress. It changes how clicks on head
        /// image cells are handled.
        /// </summary>
        private bool mUploadImage;
        private PersonalTabType mCurTabType;
        /// <summary>
        /// Holds a head image config id on the head image tab and a frame config id on the frame
        /// tab. Every tab switch reloads it from the player data.
        /// </summary>
        private int mSelectedCfgId;
        /// <summary>
        /// Used only for the head image tab. It is empty unless an uploaded image path or the
        /// stored custom URL is selected.
        /// </summary>
        private string mSelectedCustomHeadUrl;
        private UIPlayerAvatar mAvatar;
        private void ProviderData(UIPersonalizeTemplateSlotItem item, int index)
        {
            // The scroll view may ask for indices outside the current data after the count
            // shrinks. Those cells are left unbound.
            if (index < 0 || index >= mCurrentDatas.Count)
            {
                return;
            }
            item.OnClicked = OnBtnClick;
            item.BindData(mCurrentDatas[index]);
            // Selection is matched by config id alone. On the head image tab, id 0 marks the
            // custom tile as selected.
            item.SetSelected(mCurrentDatas[index].cfgId == mSelectedCfgId);
        }

        /// <summary>
        /// Rebuilds the data for the current tab from config each time, so unlock states and the
        /// config list are fresh on every tab switch.
        /// </summary>
        private void ShowPersonalizeInfo()
        {
            mCurrentDatas.Clear();
            switch (mCurTabType)
            {
                case PersonalTabType.HeadImage:
                    ResetImageData();
                    mCurrentDatas.AddRange(mPersonalizeImageDatas);
                    break;
                case PersonalTabType.HeadFrame:
                    ResetFrameData();
                    mCurrentDatas.AddRange(mPersonalizeFrameDatas);
                    break;
            }
            RefreshListCells();
            // The count must be set before the forced refresh so the scroll view lays out the new
            // number of cells.
            mLoopVerticalScrollRectScrollView.totalCount = mCurrentDatas.Count;
            mLoopVerticalScrollRectScrollView.RefreshCells(true);
        }

        private void RefreshListCells()
        {
            mLoopVerticalScrollRectScrollView.RefreshCells();
        }

        /// <summary>
        /// Keeps the upload flag and the spinner object in step. All upload state changes go
        /// through here.
        /// </summary>
        private void SetLoadingProgress(bool isInUpload)
        {
            mUploadImage = isInUpload;
            mGoUnloadLoading.SetActive(mUploadImage);
        }

        /// <summary>
        /// Applies the current selection to the preview. The frame state panel is shown only on the
        /// frame tab.
        /// </summary>
        private void ShowReviewInfo()
        {
            switch (mCurTabType)
            {
                case PersonalTabType.HeadImage:
                    mAvatar.SetHeadImage(G.PlayerID, this.mSelectedCfgId, this.mSelectedCustomHeadUrl);
                    ShowPlayerFrameState(false);
                    break;
                case PersonalTabType.HeadFrame:
                    mAvatar.SetFrame(this.mSelectedCfgId);
                    ShowPlayerFrameState(true);
                    break;
            }
        }

        /// <summary>
        /// Tab indices other than the two known tabs are always allowed. The tips flag is passed
        /// through to the unlock check.
        /// </summary>
        private bool OnPersonalizeButtonCheck(int index, bool tips)
        {
            switch (index)
            {
                case (int)PersonalTabType.HeadImage:
                    return UIHelper.IsUnlock(FunctionType.PlayerHeadImage, tips);
                case (int)PersonalTabType.HeadFrame:
                    return UIHelper.IsUnlock(FunctionType.PlayerHeadFrame, tips);
                default:
                    return true;
            }
        }

        /// <summary>
        /// The avatar is reshown from player data before the list rebuilds. This drops any preview
        /// change left over from the previous tab.
        /// </summary>
        private void OnClickTab(int index)
        {
            var playerMeta = G.Player.GetMeta<BasicMeta>();
            switch (index)
            {
                case (int)PersonalTabType.HeadImage:
                    mCurTabType = PersonalTabType.HeadImage;
                    this.mSelectedCfgId = playerMeta.PlayerHeadCfgId;
                    this.mSelectedCustomHeadUrl = playerMeta.CustomHeadUrl;
                    ShowPlayerFrameState(false);
                    break;
                case (int)PersonalTabType.HeadFrame:
                    mCurTabType = PersonalTabType.HeadFrame;
                    this.mSelectedCfgId = playerMeta.UsedFrameCfgId;
                    ShowPlayerFrameState(true);
                    break;
            }
            mAvatar.Show(G.PlayerID);
            ShowPersonalizeInfo();
        }

        /// <summary>
        /// Refreshes cells and the preview right away. Choices that wait on a dialog refresh again
        /// inside their confirm callbacks, because those run after this method returns.
        /// </summary>
        private void OnBtnClick(IPersonalizeData data)
        {
            switch (data.TabType)
            {
                case PersonalTabType.HeadImage:
                    OnClickHeadImageUnit(data as UIPersonalizeImageData);
                    break;
                case PersonalTabType.HeadFrame:
                    OnClickFrameUnit(data);
                    break;
            }
            RefreshListCells();
            ShowReviewInfo();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            ApplyConfirm();
        }

        /// <summary>
        /// Confirm always applies to the tab that is currently open. A selection made on the other
        /// tab was already dropped by the tab switch.
        /// </summary>
        private void ApplyConfirm()
        {
            switch (mCurTabType)
            {
                case PersonalTabType.HeadImage:
                    OnConfirmHeadImageTrigger();
                    break;
                case PersonalTabType.HeadFrame:
                    OnConfirmFrameTrigger();
                    break;
            }
        }
        #endregion tab common

        #region Personalize

        /// <summary>
        /// Adds the custom entry first, then one entry per avatar config, and sorts by order.
        /// Example: orders 0 (custom), 3 and 1 end up as 0, 1, 3. List.Sort is not stable, so a
        /// config with order 0 or lower may land before the custom entry.
        /// </summary>
        private void ResetImageData()
        {
            mPersonalizeImageDatas.Clear();
            mPersonalizeImageDatas.Add(new UIPersonalizeImageData() { TabType = PersonalTabType.HeadImage, cfgId = CUSTOM_HEAD_IMAGE_CFG_ID, customHeadUrl = "", order = CUSTOM_HEAD_IMAGE_CFG_ID });
            foreach (var headCfg in CPersonalizeAvatarCfg.Instance.Configs.Values)
            {
                mPersonalizeImageDatas.Add(new UIPersonalizeImageData()
                {
                    TabType = PersonalTabType.HeadImage,
                    cfgId = headCfg.ID,
                    customHeadUrl = "",
                    order = headCfg.Order,
                });
            }
            mPersonalizeImageDatas.Sort((a, b) => a.order.CompareTo(b.order));
        }

        /// <summary>
        /// During an upload, clicking the custom tile again only shows a tip. Picking another image
        /// needs a confirm dialog, which drops the spinner and switches the selection. After that,
        /// a late upload result is not applied, because mSelectedCfgId is no longer 0.
        /// </summary>
        private void OnClickHeadImageUnit(UIPersonalizeImageData data)
        {
            var cfgId = data.cfgId;
            if (mUploadImage)
            {
                if (cfgId == CUSTOM_HEAD_IMAGE_CFG_ID)// 上传图片中-切换选择自定义图片
                {
                    UIHelper.PopTips("Text_Avatar_Upload_Tips");
                    return;
                }

                UIHelper.ShowMsgBoxOptions(null, "Text_Avatar_Upload_Change_Tips", () =>
                {
                    SetLoadingProgress(false);
                    this.mSelectedCfgId = cfgId;
                    this.mSelectedCustomHeadUrl = "";
                    RefreshListCells();
                    ShowReviewInfo();
                });
                return;
            }

            if (cfgId == CUSTOM_HEAD_IMAGE_CFG_ID)// 按钮-选择自定义图片
            {
                mSelectedCfgId = cfgId;
                this.mSelectedCustomHeadUrl = "";
                // Selection stays at 0 with an empty URL until the pick and upload events report
                // back.
                Singleton<TgsHelper>.Instance.PickCameraImage();
            }
            else//按钮-选择非自定义图片
            {
                // Leaving the custom image for a system image needs a confirm dialog. Switching
                // between system images happens directly.
                if (mSelectedCfgId == CUSTOM_HEAD_IMAGE_CFG_ID)
                {
                    UIHelper.ShowMsgBoxOptions(null, "Text_Avatar_Change_System_Tips", ()=> 
                    {
                        this.mSelectedCfgId = cfgId;
                        this.mSelectedCustomHeadUrl = "";
                        RefreshListCells();
                        ShowReviewInfo();
                    });
                }
                else
                {
                    this.mSelectedCfgId = cfgId;
                    this.mSelectedCustomHeadUrl = "";
                }
            }
        }

        private void OnUserSelectComplete()
        {
            SetLoadingProgress(true);
        }

        /// <summary>
        /// Success with a path removes the cached icon for the old custom URL, previews the new
        /// path and confirms at once. Success with an empty path previews the old URL but does not
        /// confirm. Failure restores the stored custom URL, or the stored head config when there is
        /// none. These steps run only if the custom entry is still selected.
        /// </summary>
        private void OnPickCameraUploadComplete(bool success, string path)
        {
            SetLoadingProgress(false);
            if (G.Player == null)
            {
                return;
            }
            var playerMeta = G.Player.GetMeta<BasicMeta>();
            GamePlayerPrefs.Set("OnPickCameraUploadComplete", "");
            if (success)
            {
                D.I?.Warn("OnPickCameraImage: " + path);
                if (mSelectedCfgId == CUSTOM_HEAD_IMAGE_CFG_ID)
                {
                    var customHeadUrl = playerMeta.CustomHeadUrl;
                    if (!string.IsNullOrEmpty(customHeadUrl))
                    {
                        Singleton<HeadIconManage>.Instance.RemoveHeadIconData(customHeadUrl);
                    }

                    this.mSelectedCustomHeadUrl = path;
                    if (string.IsNullOrEmpty(path))
                    {
                        path = customHeadUrl;
                    }
                    // Local path here is the fallback URL when the upload returned nothing.
                    // mSelectedCustomHeadUrl keeps the returned value, which may be empty.
                    mAvatar.SetHeadImage(G.PlayerID, this.mSelectedCfgId, path);

                    if(!string.IsNullOrEmpty(this.mSelectedCustomHeadUrl))
                    {
                        ApplyConfirm();
                    }
                }
            }
            else
            {
                if (mSelectedCfgId == CUSTOM_HEAD_IMAGE_CFG_ID)
                {
                    this.mSelectedCustomHeadUrl = playerMeta.CustomHeadUrl;
                    if (string.IsNullOrEmpty(this.mSelectedCustomHeadUrl))
                    {
                        this.mSelectedCfgId = playerMeta.PlayerHeadCfgId;
                    }
                }
            }

            // The selection fields are updated even when the window is hidden. Only the cell and
            // preview refresh is skipped.
            if (!this.IsActive)
            {
                return;
            }
            RefreshListCells();
            ShowReviewInfo();
        }

        private void OnConfirmHeadImageTrigger()
        {
            var playerMeta = G.Player.GetMeta<BasicMeta>();
            // The success tip appears only when CheckErrorCode accepts the request result.
            if (UIHelper.CheckErrorCode(playerMeta.ReqChangePlayerHead(mSelectedCfgId, mSelectedCustomHeadUrl)))
            {
                UIHelper.PopTips("Text_Personalize_Use_Success");
            }
        }
        #endregion Personalize

        #region Frame
        /// <summary>
        /// Each frame entry records whether the player has it unlocked at build time. The list cell
        /// uses this to darken locked frames.
        /// </summary>
        private void ResetFrameData()
        {
            var playerMeta = G.Player.GetMeta<BasicMeta>();
            mPersonalizeFrameDatas.Clear();
            foreach (var frameCfg in CPersonalizeAvatarFrameCfg.Instance.Configs.Values)
            {
                mPersonalizeFrameDatas.Add(new UIPersonalizeFrameData()
                {
                    TabType = PersonalTabType.HeadFrame,
                    cfgId = frameCfg.ID,
                    order = frameCfg.Order,
                    isUnlock = playerMeta.IsUnlockFrame(frameCfg.ID),
                });
            }
            mPersonalizeFrameDatas.Sort();
        }

        /// <summary>
        /// With showState true, it fills the expiry or source text, the property line and the power
        /// line for the selected frame. With false, it hides all three.
        /// </summary>
        private void ShowPlayerFrameState(bool showState)
        {
            // Stops any earlier countdown first, so a countdown for the previous frame cannot
            // overwrite the label.
            UIHelper.StopTiming(mTextFramState);

            if (showState)
            {
                CPersonalizeAvatarFrameCfgCfg frameCfg = CPersonalizeAvatarFrameCfg.I(mSelectedCfgId);
                var playerMeta = G.Player.GetMeta<BasicMeta>();
                if (playerMeta.IsUnlockFrame(mSelectedCfgId)) // 限时状态
                {
                    var expiretime = playerMeta.GetPlayerFrameExpireTime(mSelectedCfgId);
                    // A positive expiry time means a time-limited frame, which gets a live
                    // countdown that reshows the avatar when it ends. Zero or less means
                    // permanent, and the label is hidden.
                    if (expiretime > 0)
                    {
                        mGoFramState.SetActive(true);
                        UIHelper.StartTiming(mTextFramState, expiretime, "Text_Avatar_Frame_Validity_Period", null, true, () =>
                        {
                            mAvatar.Show(G.PlayerID);
                        });
                    }
                    else
                    {
                        mGoFramState.SetActive(false);
                    }
                }
                else // 未解锁状态
                {
                    // A locked frame shows where it comes from only when its config has a source
                    // description.
                    if (string.IsNullOrEmpty(frameCfg.SourceDesc))
                    {
                        mGoFramState.SetActive(false);
                    }
                    else
                    {
                        mGoFramState.SetActive(true);
                        mTextFramState.text = "Text_Avatar_Frame_Source".Format(frameCfg.SourceDesc.Format());
                    }
                }

                // Both the property type and the amount must be positive for the property line to
                // appear.
                if (frameCfg.PropType > 0 && frameCfg.PropNum > 0)
                {
                    mGARBEZOTextPropertyDesc.text = UIHelper.GetAffixInfo(frameCfg.PropType, frameCfg.PropNum);
                    mGoProperty.SetActive(true);
                }
                else
                {
                    mGoProperty.SetActive(false);
                }

                if (frameCfg.Power > 0)
                {
                    mGoPower.SetActive(true);
                    mPowerText.text = UIHelper.ThreeDigitsCommaSeparated(frameCfg.Power);
                }
                else
                {
                    mGoPower.SetActive(false);
                }
            }
            else
            {
                mGoFramState.SetActive(false);
                mGoProperty.SetActive(false);
                mGoPower.SetActive(false);
            }
        }

        /// <summary>
        /// Frames need no dialog. Locked frames can still be selected for preview, and whether they
        /// can be used is decided by the confirm request.
        /// </summary>
        private void OnClickFrameUnit(IPersonalizeData data)
        {
            this.mSelectedCfgId = data.cfgId;
            ShowReviewInfo();
        }

        private void OnConfirmFrameTrigger()
        {
            var playerMeta = G.Player.GetMeta<BasicMeta>();
            // The frame request sends only the selected id. The head image URL is not involved.
            if (UIHelper.CheckErrorCode(playerMeta.ReqUsePlayerHeadFrame(mSelectedCfgId)))
            {
                UIHelper.PopTips("Text_Personalize_Use_Success");
            }
        }
        #endregion Frame
    }
}
