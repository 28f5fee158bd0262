/*
 * Shows one mail, Data.MailBrief, with its body, reward items and action buttons. OnShown hides
 * the root and calls RefreshView, which resets every button, fills the title and asks TgsHelper
 * for the mail content with RefreshMailContent as the callback. That callback reveals the root,
 * fills the body and reward list, and decides which buttons appear. Mail in the forum box gets a
 * translate toggle: GetContentTranslated starts a request through ChatTranslationManager,
 * AfterTranslate stores the result in contentTranslated and fires OnMailContentTranslateComplete,
 * and the handler redraws the body. Notifications close the window when this mail is deleted and
 * reload it when its attachment is collected.
 */
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

//--------------------------------------
// 此文件声明的内容以及脚本请勿删除或改名, 重新自动生成会被覆盖到默认状态
// 建议在新建的脚本中继承UIBase, 并开发功能
//--------------------------------------

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Mail/UIMailDetail.prefab", "Window", 0)]
    [GameCommon.Identifier(-1149366316)]
    public class UIMailDetail : UIBase<UIMailDetailData>
    {
        private void OnAutoLoad()
        {
            mGoMailReward = GameObject.FindByFullPath("Root/Content/Layout/MailReward");
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Content/Layout/MailReward/LoopVer/Viewport/Content/UIItemTemplate");
            mGoBtn = GameObject.FindByFullPath("Root/Btn");
            mGoUITitle = GameObject.FindByFullPath("Root/UITitle");
            mGoTextReceived = GameObject.FindByFullPath("Root/Btn/TextReceived");
            mGoRoot = GameObject.FindByFullPath("Root");
            mLoopScroll = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Content/Layout/MailReward/LoopVer");
            mEmojiTextDescribe = GameObject.GetComponent<EmojiText>("Root/Content/Layout/MailDesc/Viewport/Content/TextDescribe");
            mTextMailTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/MailTitle");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/btn_del", OnBtnDelTrigger, out mBtnDel);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/btn_receive", OnBtnReceiveTrigger, out mBtnReceive);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/btn_resendmail", OnBtnResendmailTrigger, out mBtnResendmail);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/btn_goto", OnBtnGotoTrigger, out mBtnGoto);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/btn_translate", OnBtnTranslateTrigger, out mBtnTranslate);
        }

        /// <summary>
        /// mUITitle is created here and destroyed in OnDestroyed; RefreshView passes it CloseSelf
        /// on every refresh.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUITitle = new UITitle(mGoUITitle);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScroll, mGoUIItemTemplate, ProvideItemData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The root stays hidden until RefreshMailContent receives content, so nothing shows
            // before the content arrives.
            mGoRoot.SetActive(false);
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.GetMailAttachmentNtf, OnGetMailAttachmentNtf, this);
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.DelMailNtf, OnDelMailNtf, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnMailContentTranslateComplete, OnMailContentTranslateComplete, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            mUITitle.Destroy();
            mUITitle = null;
            base.OnDestroyed();
        }

        private void OnGetMailAttachmentNtf(List<long> mailIds)
        {
            // Ids from the notification are matched against this mail. A match reloads the whole
            // view, after which RefreshBtns hides receive and shows the received label.
            if (mailIds.Contains(Data.MailBrief.MailId))
            {
                RefreshView();
            }
        }

        private void OnDelMailNtf(List<long> deletedMailIds)
        {
            if (deletedMailIds.Contains(Data.MailBrief.MailId))
            {
                CloseSelf();
            }
        }

        private void ProvideItemData(UIItemTemplate model, int index)
        {
            // index stays below mEndowItemDatas.Count because RefreshMailContent set totalCount
            // from the same list.
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        private void ResetView()
        {
            // Returns every button to hidden and clickable, undoing any SetEventEnabled(false)
            // left by a delete or receive click. Translation display defaults to on, and a jump id
            // of 0 keeps goto hidden.
            mShowTranslate = true;
            mJumpMailUniqueID = 0;
            mLoopScroll.ClearCells();
            mBtnTranslate.SetActive(false);
            mBtnDel.SetActive(false);
            UIHelper.SetEventEnabled(mBtnDel, true);
            mBtnReceive.SetActive(false);
            UIHelper.SetEventEnabled(mBtnReceive, true);
            mBtnResendmail.SetActive(false);
            UIHelper.SetEventEnabled(mBtnResendmail, true);
            mBtnGoto.SetActive(false);
            UIHelper.SetEventEnabled(mBtnGoto, true);
        }

        private void RefreshView()
        {
            ResetView();
            mUITitle.SetData(new UITitleData(), CloseSelf);

            mTextMailTitle.text = Data.MailBrief.Title;

            var hasAttachment = GameCommon.Mail.MailConst.HasAttachment(Data.MailBrief.HasAttachment);
            // Provisional: RefreshMailContent later shows or hides the reward block by the actual
            // item count.
            mGoMailReward.SetActive(hasAttachment);
            Singleton<TgsHelper>.Instance.GetMailContent(Data.MailBrief.MailId, RefreshMailContent);
        }

        private void RefreshMailContent(TGS.MailDataEx mailData)
        {
            // Missing content closes the window rather than showing an empty mail.
            if (mailData == null)
            {
                CloseSelf();
                return;
            }
            mGoRoot.SetActive(true);

            mOriginalContent = mailData.Content;
            mEmojiTextDescribe.text = mOriginalContent;
            // Forum mail clears any translation kept from an earlier load and asks for one at
            // once; GetContentTranslated starts the request when none is stored.
            if (Data.MailBrief.BoxId == ForumMailBoxType)
            {
                mInTranslate = false;
                contentTranslated.Clear();
                ShowTranslateContent(true);
            }

            mEndowItemDatas = mailData.MailEndowItemDatas;
            // A null list makes the lifted comparison false and the count 0, so the reward block
            // hides with no cells.
            bool hasReward = mEndowItemDatas?.Count > 0;
            mLoopScroll.totalCount = mEndowItemDatas?.Count ?? 0;
            mLoopScroll.RefreshCells();
            mGoMailReward.SetActive(hasReward);
            mJumpMailUniqueID = mailData.JumpMailUniqueID;
            RefreshBtns();
        }

        public string GetContentTranslated(bool needTranslate = false)
        {
            // mInTranslate blocks a second request while one is pending. Until a translation is
            // stored, the original text is returned instead.
            var result = Logic.ChatHelper.GetTranslatedContent(contentTranslated);
            if (needTranslate && !mInTranslate && string.IsNullOrEmpty(result))
            {
                mInTranslate = true;
                Logic.ChatTranslationManager.TranslateMessageConsiderWhiteList(mOriginalContent, AfterTranslate);
            }
            return string.IsNullOrEmpty(result) ? mOriginalContent : result;
        }

        void AfterTranslate(bool requested, string oriContent, List<TGS.TranslationResponseItem> responseList)
        {
            // The flag is cleared first so a failed or empty reply still allows a later request.
            mInTranslate = false;
            if (!requested || responseList == null || responseList.Count == 0)
                return;

            // Fills contentTranslated. The event fires only if something was stored, and it
            // carries this mail's id.
            Logic.ChatTranslationManager.GetTranslationResponseDict(oriContent, responseList, contentTranslated);
            if (contentTranslated.Count > 0)
            {
                GameEvent.EventMgr.I.FireEvent<long>(GameEvent.TEventType.OnMailContentTranslateComplete,
                    Data.MailBrief.MailId);
            }
        }

        void OnMailContentTranslateComplete(long mailID)
        {
            if (mailID == Data.MailBrief.MailId)
            {
                // Follows the current toggle, so a translation that arrives after the toggle was
                // switched off stays hidden.
                ShowTranslateContent(mShowTranslate);
            }
        }

        void ShowTranslateContent(bool needTranslated)
        {
            //======显示
            var result = GetContentTranslated(needTranslated);
            var temp1 = mOriginalContent;
            // The translation is appended under the original only when requested, non-empty and
            // different; for example, original A with translation B shows A, a newline, then B.
            // With the toggle off, the call above does not start a request.
            if (needTranslated && !string.IsNullOrEmpty(result) && result != mOriginalContent)
            {
                temp1 = temp1 + '\n' + result;
            }
            mEmojiTextDescribe.text = temp1;
        }

        private void RefreshBtns()
        {
            var mailTypeCfg = GameCommon.Cfg.CMailType.I(Data.MailBrief.MailType);
            // A missing CMailType config hides the delete button.
            var hasDel = mailTypeCfg != null && mailTypeCfg.AllowDelete;
            mBtnDel.SetActive(hasDel);

            // Receive shows for an uncollected attachment, and the received label shows for a
            // collected one. Resend always stays hidden, goto needs a nonzero jump id, and
            // translate appears only for the forum box.
            var receive = (GameCommon.Mail.MailConst.HasAttachment(Data.MailBrief.HasAttachment)) && !Data.MailBrief.IsGetAttachment();
            mBtnReceive.SetActive(receive);

            mBtnResendmail.SetActive(false);
            mBtnGoto.SetActive(mJumpMailUniqueID != 0);
            var hasAttachment = GameCommon.Mail.MailConst.HasAttachment(Data.MailBrief.HasAttachment);
            var getAttachment = Data.MailBrief.IsGetAttachment();
            mGoTextReceived.SetActive(hasAttachment && getAttachment);
            mBtnTranslate.SetActive(Data.MailBrief.BoxId == ForumMailBoxType);
        }

        private void OnBtnTranslateTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            mShowTranslate = !mShowTranslate;
            ShowTranslateContent(mShowTranslate);
        }

        private void OnBtnDelTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var errorCode = Singleton<TgsHelper>.Instance.DeleteMail(Data.MailBrief.MailId);
            // On success the button is disabled to block repeat clicks, and OnDelMailNtf closes
            // the window when the deletion notification lists this mail. On failure the error tip
            // pops and the button stays usable.
            if (errorCode != 0)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
            else
            {
                UIHelper.SetEventEnabled(mBtnDel, false);
            }
        }

        private void OnBtnReceiveTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var errorCode = Singleton<TgsHelper>.Instance.GetMailAttachment(Data.MailBrief.MailId);
            // Same pattern as delete; when the attachment notification lists this mail, the view
            // reloads and ResetView re-enables the button.
            if (errorCode != 0)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
            else
            {
                UIHelper.SetEventEnabled(mBtnReceive, false);
            }
        }

        private void OnBtnResendmailTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }

        private void OnBtnGotoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.JumpMailByUniqueID(mJumpMailUniqueID);
        }

        #region UI Node Declaration

        protected GameObject mGoMailReward;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoBtn;
        protected GameObject mGoUITitle;
        protected GameObject mGoTextReceived;
        protected GameObject mGoRoot;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScroll;
        protected EmojiText mEmojiTextDescribe;
        protected GARBEZO.UI.GARBEZOText mTextMailTitle;
        protected GameObject mBtnDel;
        protected GameObject mBtnReceive;
        protected GameObject mBtnResendmail;
        protected GameObject mBtnGoto;
        protected GameObject mBtnTranslate;

        #endregion

        #region Expand Area

        /// <summary>
        /// Box id whose mails get the translate button and translation handling.
        /// </summary>
        private const int ForumMailBoxType = 2;

        private UITitle mUITitle;
        private IReadOnlyList<alteria.EndowItemData> mEndowItemDatas;
        private long mJumpMailUniqueID;

        /// <summary>
        /// Translation results filled by ChatTranslationManager and read back through
        /// ChatHelper.GetTranslatedContent; cleared on each forum mail load.
        /// </summary>
        public Dictionary<string, string> contentTranslated = new Dictionary<string, string>();
        /// <summary>
        /// True while a translation request is pending.
        /// </summary>
        bool mInTranslate;
        private string mOriginalContent;
        /// <summary>
        /// Translate toggle state; set to true on each refresh and flipped on every translate
        /// click.
        /// </summary>
        private bool mShowTranslate;

        #endregion
    }
}
