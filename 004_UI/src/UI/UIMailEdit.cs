/*
 * Lets the player write a mail with a title, a body and a list of recipients, then send it as an
 * alliance mail. Each time the window is shown, the recipients and both fields are cleared and the
 * confirm button is enabled again. The add button opens a member picker; its confirm callback
 * replaces the recipient list and resizes the horizontal loop list, which binds each cell to one
 * player ID. When editing ends, the title and body pass through the word filter, and confirm
 * checks the title, then the body, then the recipients before it sends.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cysharp.Threading.Tasks;
    using GameCommon;
    using GameEvent;
    using Logic;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [UIDescribe("Assets/Res/UI/Prefab/Mail/UIMailEdit.prefab", "Window"), IdentifierAttribute(1808886349)]
    public class UIMailEdit : UIBase<UIMailEditData>
    {
        /// <summary>
        /// Recipient player IDs in display order. The loop list's totalCount must equal this list's
        /// Count, because BindItemData indexes it directly. The member picker's callback replaces
        /// the whole list.
        /// </summary>
        private List<long> mSelectIDs = new List<long>();

        #region 自动生成代码
        /* 自动生成 注意不要删 */
        protected GameObject mGoMemberItem;
        protected LoopHorizontalScrollRect mLoopScrollRecipient;
        protected InputField mInputFieldTitle;
        protected InputField mInputFieldContent;
        protected GameObject mBtnAdd;
        protected GameObject mBtnClose;
        protected GameObject mBtnConfirm;

        private void OnAutoLoad()
        {
            this.mGoMemberItem = this.GameObject.FindByFullPath("CentreOther/Animation/UpgradePanel/Member/LoopRecipient/Content/MemberItem");
            this.mLoopScrollRecipient = this.GameObject.GetComponent<LoopHorizontalScrollRect>("CentreOther/Animation/UpgradePanel/Member/LoopRecipient");
            this.mInputFieldTitle = this.GameObject.GetComponent<InputField>("CentreOther/Animation/UpgradePanel/InputTitle/InputTitle");
            this.mInputFieldContent = this.GameObject.GetComponent<InputField>("CentreOther/Animation/UpgradePanel/InputComtent/LoopVerticalScroll/Declaration");
            this.mInputFieldTitle.onEndEdit.AddListener(this.OnTitleEndEdit);
            this.mInputFieldContent.onEndEdit.AddListener(this.OnContentEndEdit);

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/UpgradePanel/Member/Add", this.OnBtnAddTrigger, out this.mBtnAdd);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/Title/BtnClose", this.OnBtnCloseTrigger, out this.mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/UpgradePanel/Btns/BtnConfirm", this.OnBtnConfirmTrigger, out this.mBtnConfirm);
        }
        
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            // Must run after OnAutoLoad, which fills the scroll rect and item template read here.
            // The cells are RecipientItem widgets, filled by BindItemData.
            LoopScrollFactory.Create<RecipientItem>(this.mLoopScrollRecipient, this.mGoMemberItem, this.BindItemData, this.WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Reset on every showing, so a reopened window starts with no recipients, empty fields
            // and a clickable confirm button, whatever the last send left behind.
            this.mSelectIDs.Clear();
            this.mInputFieldTitle.text = string.Empty;
            this.mInputFieldContent.text = string.Empty;
            UIHelper.SetEventEnabled(this.mBtnConfirm, true);
            this.RefreshView();
        }
        /* 自动生成 注意不要删 */
        #endregion

        private void RefreshView()
        {
            // Zero cells match the list just cleared in OnShown, so no cell asks BindItemData for
            // an index that does not exist.
            this.mLoopScrollRecipient.totalCount = 0;
            this.mLoopScrollRecipient.RefreshCells();
        }

        private void BindItemData(RecipientItem model, int index)
        {
            // index runs from 0 to totalCount - 1, and OnSelectMembers keeps totalCount equal to
            // the list's Count.
            model.Refresh(this.mSelectIDs[index]);
        }

        private void OnSelectMembers(List<long> selectIDs)
        {
            // Keeps the picker's list object itself and sizes the loop list to it. For example,
            // three picked members give totalCount 3 and cells bound to indices 0, 1 and 2.
            this.mSelectIDs = selectIDs;
            this.mLoopScrollRecipient.totalCount = this.mSelectIDs.Count;
            this.mLoopScrollRecipient.RefreshCells(true);
        }

        private void OnTitleEndEdit(string desc)
        {
            // The filter call is async, so its task is tied to the window's hide cancellation
            // token.
            TgsFilterKeyWords().AttachExternalCancellation(this.GetCancellationTokenOnHide());

            async UniTask TgsFilterKeyWords()
            {
                var (code, content) = await TgsHelper.Instance.FilterWords(desc);
                // An empty field raises no tip even on a non-success code. The field is still
                // overwritten with whatever content the filter returns.
                if (!string.IsNullOrEmpty(desc) && code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                }
                this.mInputFieldTitle.text = content;
            }
        }

        private void OnContentEndEdit(string desc)
        {
            // Same flow as the title: filter asynchronously, show a tip on failure for non-empty
            // text, then write the returned content back.
            TgsFilterKeyWords().AttachExternalCancellation(this.GetCancellationTokenOnHide());

            async UniTask TgsFilterKeyWords()
            {
                var (code, content) = await TgsHelper.Instance.FilterWords(desc);
                if (!string.IsNullOrEmpty(desc) && code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                }
                this.mInputFieldContent.text = content;
            }
        }

        private void OnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            var mailEditType = this.Data.mailEditType;
            // Only alliance mail has a member picker; for any other edit type this button does
            // nothing.
            if (mailEditType != MailEditType.Union)
            {
                return;
            }

            // The current list is passed in as the starting selection, and OnSelectMembers
            // receives the confirmed one.
            WndMgr.Show<UIAllianceMemberSelect>(new UIAllianceMemberSelectData
            {
                SelectIDs = this.mSelectIDs,
                ConfirmAction = this.OnSelectMembers
            });
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            ConfirmAsync().Forget();
        }

        private async UniTaskVoid ConfirmAsync()
        {
            try
            {
                // Disabled first so repeated clicks cannot start a second send while this one
                // awaits. Each early exit below enables it again.
                UIHelper.SetEventEnabled(this.mBtnConfirm, false);

                var title = this.mInputFieldTitle.text;
                if (string.IsNullOrEmpty(title))
                {
                    UIHelper.PopTips("Text_Mail_Send_Failed_Tips_2");
                    UIHelper.SetEventEnabled(this.mBtnConfirm, true);
                    return;
                }

                var content = this.mInputFieldContent.text;
                if (string.IsNullOrEmpty(content))
                {
                    UIHelper.PopTips("Text_Mail_Send_Failed_Tips_3");
                    UIHelper.SetEventEnabled(this.mBtnConfirm, true);
                    return;
                }

                // The checks run title, then body, then recipients, so only the first missing item
                // is reported.
                if (this.mSelectIDs.Count == 0)
                {
                    UIHelper.PopTips("Text_Mail_Send_Failed_Tips_1");
                    UIHelper.SetEventEnabled(this.mBtnConfirm, true);
                    return;
                }

                var mailEditType = this.Data.mailEditType;
                if (mailEditType == MailEditType.Union)
                {
                    var unionMeta = G.Player.GetMeta<UnionMeta>();
                    // ToList hands the send a copy, so later changes to mSelectIDs do not reach
                    // the request in flight.
                    var errCode = await unionMeta.SendUnionMailAsync(this.mSelectIDs.ToList(), title, content);
                    // A code that tests true closes the window. Any other code is shown as a tip,
                    // and the button comes back for another try.
                    if (errCode)
                    {
                        this.CloseSelf();
                        return;
                    }

                    UIHelper.PopErrCodeTips(errCode);
                    UIHelper.SetEventEnabled(this.mBtnConfirm, true);

                }
            }
            catch (Exception e)
            {
                // Exceptions from the send or the checks are only logged here, since the forgotten
                // task has no caller to receive them.
                D.I?.ErrorFormat("UIMailEdit ConfirmAsync Exception: {0}", e);
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        /// <summary>
        /// One recipient cell: shows a player's name taken from the player cache.
        /// </summary>
        private class RecipientItem : UIWidget
        {
            public GARBEZOText TextName => this.mTextName;

            private GARBEZOText mTextName;

            public RecipientItem() { }

            public RecipientItem(GameObject go) => this.GameObject = go;

            private void OnAutoLoad()
            {
                this.mTextName = this.mGo.GetComponent<GARBEZOText>("Text_name");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(long playerID)
            {
                // The name is set in the cache callback, so it may appear after Refresh returns.
                // Only the name label is passed; no avatar or other targets.
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(playerID, this.mTextName, null, null, null,
                    onGetCacheCallback: (cache) =>
                    {
                        // The display helper receives the cached name along with the label and its
                        // RectTransform, and its result replaces the label text.
                        this.mTextName.text = UIHelper.ConvertToDisplayShortText(cache.playerName, this.mTextName, this.mTextName.transform as RectTransform);
                    }
                );
            }
        }

    }
}
