/*
 * Shows the message board of one scene unit held in Data.unitHandle and lets the player post,
 * delete and upvote entries. On show, and whenever an OnMessageBoardChanged event names the same
 * unit ID, RefreshViewAsync copies and sorts the unit's MessageBoardComp messages into the
 * Messages list. A recycled vertical scroll list then pulls rows from that list through
 * OnRefreshMessageItem. Posting runs the text through a word filter before sending a request
 * through SceneMeta. Delete and upvote callbacks are handed to each row and also send requests.
 * After any request the window leaves Messages alone; the list changes only on the next refresh.
 */
using Cysharp.Threading.Tasks;
using alteria;
using Framework;
using GameCommon;
using System;
using System.Collections.Generic;
using System.Threading;
using GameCommon.Pool;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Message/UIMessage.prefab","Window",UILabel.Livemap)]
    public class UIMessage : UIBase<UIMessageData>
    {
        protected GameObject mGoUIMessageTemplate;
        protected GameObject mGoTxtNone;
        protected GARBEZOInputField mInputFieldDescribe;
        protected LoopVerticalScrollRect mLoopListMessages;
        protected GameObject mBtnClose;
        protected GameObject mBtnSend;

        /// <summary>
        /// Rows shown by the scroll list, filled only by RefreshViewAsync; OnRefreshMessageItem
        /// reads it by cell index, so the list's totalCount has to match its Count.
        /// </summary>
        private readonly List<MessageBoardItem> Messages = new List<MessageBoardItem>();

        /// <summary>
        /// Index of the row that gets the top-1 background, or -1 for none; RefreshViewAsync sets
        /// it to 0 when the sort helper returns true.
        /// </summary>
        private int mTop1Index = -1;

        /// <summary>
        /// Resolves child nodes by path under the window root and wires the close and send buttons;
        /// OnLoad calls it first so the setup after it can use these fields.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIMessageTemplate = GameObject.FindByFullPath("Root/Animation/MessageList/Viewport/UIMessageTemplate");
            mGoTxtNone = GameObject.FindByFullPath("Root/Animation/Txt_None");
            mInputFieldDescribe = GameObject.GetComponent<GARBEZOInputField>("Root/Animation/InputRoot/InputFieldRoot/InputDescribe");
            mLoopListMessages = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/MessageList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/InputRoot/BtnSend", OnBtnSendTrigger, out mBtnSend);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Binds the scroll list to MessageItem widgets built from the template node, with
            // OnRefreshMessageItem filling each cell by its index.
            LoopScrollFactory.Create<MessageItem>(mLoopListMessages, mGoUIMessageTemplate, OnRefreshMessageItem);
            // The same config limit is checked again in OnBtnSendTrigger before anything is sent.
            mInputFieldDescribe.characterLimit = GameCommon.Cfg.CConstCfg.Instance.MessageBoardCodeLimit;
        }

        protected override void OnShown()
        {
            base.OnShown();
            mInputFieldDescribe.text = string.Empty;
            // The hide token is handed on to the sort helper, so a load still pending when the
            // window hides can be cancelled.
            RefreshViewAsync(GetCancellationTokenOnHide()).Forget();
        }

        protected override void OnHidden()
        {
            // Drops cells and cached rows on hide; OnShown rebuilds both from the unit's
            // component.
            mLoopListMessages.ClearCells();
            Messages.Clear();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Board change events carry a unit ID; OnWonderMessageInfoChanged ignores those for
            // other units.
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnMessageBoardChanged, OnWonderMessageInfoChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes the events registered with this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnSendTrigger(GameObject go, PointerEventData data)
        {
            string content = mInputFieldDescribe.text;
            // Empty or whitespace-only text is refused with a tip, and no request is sent.
            if (string.IsNullOrWhiteSpace(content))
            {
                UIHelper.PopTips("Text_Message_Send_Failed_tip2");
                return;
            }
            // Over-long text is refused: with a limit of 100, a 101-character string pops the
            // first tip and sends nothing.
            if (content.Length > GameCommon.Cfg.CConstCfg.Instance.MessageBoardCodeLimit)
            {
                UIHelper.PopTips("Text_Message_Send_Failed_tip1");
                return;
            }
            // The send carries on asynchronously after filtering; the token lets it stop if the
            // window hides in the meantime.
            AddMessageAsync(content, this.GetCancellationTokenOnHide()).Forget();
        }

        /// <summary>
        /// Filters the text and sends the post only if the window is still open, the filter reports
        /// no error and the unit still exists. The request carries the filtered text, not the raw
        /// input. A cooldown error shows the remaining time; any other result clears the input
        /// field.
        /// </summary>
        private async UniTaskVoid AddMessageAsync(string content, CancellationToken cancellationToken)
        {
            (ErrorCode error, string validText) = await Singleton<GARBEZO.TgsHelper>.Instance.FilterWords(content);
            // The filter may finish after the window has hidden; stop before touching the UI or
            // sending a request.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // When CheckErrorCode returns false, the filter result is dropped and nothing is sent.
            if (!UIHelper.CheckErrorCode(error))
            {
                return;
            }
            // The unit can be gone by the time filtering finishes; without it there is no scene
            // mode to send.
            var sceneUnit = Data.unitHandle.Unit;
            if (sceneUnit == null)
            {
                return;
            }
            var scene = sceneUnit.BelongScene;
            var sceneMode = scene.SceneMode;
            error = Logic.G.Player.GetMeta<SceneMeta>().ReqAddMessageBoardContent(Data.unitHandle.UnitID, sceneMode, validText, out long remainCD);
            if (error == ErrCode.ErrCodeMessageBoardCooldownNotReached)
            {
                // 留言时间未结束
                var timeStr = UIHelper.FormatTimeHHMMSS(remainCD);
                // remainCD is formatted by the helper and inserted into the localized cooldown
                // tip.
                UIHelper.PopTips(LocalizationMgr.Format("Text_Message_Send_Failed_tip3", timeStr));
            }
            else
            {
                mInputFieldDescribe.text = string.Empty;
            }
        }

        /// <summary>
        /// Fills one cell from Messages[index]; an index outside the list is ignored, so a cell
        /// count that disagrees with the list never throws.
        /// </summary>
        private void OnRefreshMessageItem(MessageItem item, int index)
        {
            if (index < 0 || index >= Messages.Count)
            {
                return;
            }
            var data = Messages[index];
            // Only the row at mTop1Index gets the top-1 highlight; while mTop1Index is -1, no row
            // does.
            item.Refresh(data, index == mTop1Index);
            // Callbacks are set again on every refresh because a cell is reused for different
            // rows.
            item.OnClickDelete = OnRemoveMessage;
            item.OnClickUpvote = OnUpvoteMessage;
        }

        /// <summary>
        /// Asks for confirmation first. Only on confirm does it send a remove request, which names
        /// the message by the unit ID and the message timestamp.
        /// </summary>
        private void OnRemoveMessage(MessageBoardItem message)
        {
            // 删除留言
            UIHelper.ShowMsgBoxOptions(null, "Text_Message_Delete_Tip", () =>
            {
                // The unit is read again inside the callback because it may be gone by the time
                // the player confirms.
                var sceneUnit = Data.unitHandle.Unit;
                if (sceneUnit == null)
                {
                    return;
                }
                var scene = sceneUnit.BelongScene;
                var sceneMode = scene.SceneMode;
                Logic.G.Player.GetMeta<SceneMeta>().ReqRemoveMessageBoardContent(Data.unitHandle.UnitID, sceneMode, message.timestamp);
            });
        }

        /// <summary>
        /// Toggles the local player's vote. If the player ID is already in upvotes, it sends a
        /// cancel request; otherwise it sends an upvote request. Both requests are keyed by author
        /// ID and timestamp. The row itself is not changed here and only updates on the next
        /// refresh.
        /// </summary>
        private void OnUpvoteMessage(MessageBoardItem message)
        {
            var sceneUnit = Data.unitHandle.Unit;
            if (sceneUnit == null)
            {
                return;
            }
            var scene = sceneUnit.BelongScene;
            var sceneMode = scene.SceneMode;
            if (message.upvotes.Contains(Logic.G.PlayerID))
            {
                Logic.G.Player.GetMeta<SceneMeta>().ReqCancelUpvoteMessageBoardContent(Data.unitHandle.UnitID, sceneMode, message.authorID, message.timestamp);
            }
            else
            {
                Logic.G.Player.GetMeta<SceneMeta>().ReqUpvoteMessageBoardContent(Data.unitHandle.UnitID, sceneMode, message.authorID, message.timestamp);
            }
        }

        private void OnWonderMessageInfoChanged(long wonderUnitID)
        {
            if (Data.unitHandle.UnitID == wonderUnitID)
            {
                RefreshViewAsync(GetCancellationTokenOnHide()).Forget();
            }
        }

        /// <summary>
        /// Rebuilds Messages from the unit's MessageBoardComp. With no unit, no component or an
        /// empty message list, it clears the cells and shows the empty-state text. Otherwise the
        /// sort helper fills Messages, and its bool result decides whether the first row gets the
        /// top-1 highlight.
        /// </summary>
        private async UniTaskVoid RefreshViewAsync(CancellationToken cancellationToken)
        {
            // Cleared first so that rows from the previous load never mix with the new sort
            // output.
            Messages.Clear();
            var sceneUnit = Data.unitHandle.Unit;
            var msgBoardComp = sceneUnit?.GetComponent<MessageBoardComp>();
            if (msgBoardComp == null || msgBoardComp.Messages == null || msgBoardComp.Messages.Count <= 0)
            {
                mLoopListMessages.ClearCells();
                mGoTxtNone.SetActive(true);
                return;
            }
            // Messages is passed as the output list for the helper to fill.
            var result = await UIHelper.SortMessageBoardContentsAsync(Data.unitHandle, msgBoardComp.Messages, Messages, cancellationToken);
            mTop1Index = result ? 0 : -1;
            mGoTxtNone.SetActive(false);
            // Set only after Messages is filled, because each cell refresh reads Messages by
            // index.
            mLoopListMessages.totalCount = Messages.Count;
            mLoopListMessages.RefreshCells();
        }

        /// <summary>
        /// One recycled message row that shows the author, time, text, vote state and delete
        /// button, and can swap the text between the original and a translation. Clicks are passed
        /// up through OnClickUpvote and OnClickDelete, carrying the row's current data.
        /// </summary>
        [UINodeDescribe(typeof(UIMessage), "Root/Animation/MessageList/Viewport/UIMessageTemplate")]
        private class MessageItem : UIWidget
        {
            public MessageItem() { }
            public MessageItem(GameObject go)
            {
                GameObject = go;
            }

            private GameObject mGoBgTop1;
            private GameObject mGoPlayerHead;
            private GARBEZOImage mImgUpvoteGrey;
            private GARBEZOImage mImgUpvoteLight;
            private GARBEZOText mTextUpvoteNum;
            private GARBEZOText mTextName;
            private GARBEZOText mTextTime;
            private GARBEZORichText mTextMessage;
            private GameObject mBtnUpvote;
            private GameObject mBtnToggleTranslate;
            private GameObject mBtnDelete;

            private UIPlayerAvatar mUIPlayerAvatar;
            private MessageBoardItem mData;
            /// <summary>
            /// True while the text shows the original content; Refresh sets it, and the translate
            /// button flips it.
            /// </summary>
            private bool mIsOriginalContent;

            public GameObject GoBgTop1 => mGoBgTop1;

            public GameObject GoPlayerHead => mGoPlayerHead;

            public GARBEZOImage ImgUpvoteGrey => mImgUpvoteGrey;

            public GARBEZOImage ImgUpvoteLight => mImgUpvoteLight;

            public GARBEZOText TextUpvoteNum => mTextUpvoteNum;

            public GARBEZOText TextName => mTextName;

            public GARBEZOText TextTime => mTextTime;

            public GARBEZORichText TextMessage => mTextMessage;

            public GameObject BtnUpvote => mBtnUpvote;

            public GameObject BtnToggleTranslate => mBtnToggleTranslate;

            public GameObject BtnDelete => mBtnDelete;

            private void OnAutoLoad()
            {
                mGoBgTop1 = mGo.FindByFullPath("Bg_top1");
                mGoPlayerHead = mGo.FindByFullPath("PlayerHead");
                mImgUpvoteGrey = mGo.GetComponent<GARBEZOImage>("BtnUpvote/icon_1");
                mImgUpvoteLight = mGo.GetComponent<GARBEZOImage>("BtnUpvote/icon_2");
                mTextUpvoteNum = mGo.GetComponent<GARBEZOText>("BtnUpvote/TxtNum");
                mTextName = mGo.GetComponent<GARBEZOText>("txt_name");
                mTextTime = mGo.GetComponent<GARBEZOText>("txt_time");
                mTextMessage = mGo.GetComponent<GARBEZORichText>("txt_message");
                mBtnUpvote = mGo.FindByFullPath("BtnUpvote");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUpvote, this.OnBtnUpvoteTrigger, false);
                mBtnToggleTranslate = mGo.FindByFullPath("toggleTranslate");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnToggleTranslate, this.OnBtnToggleTranslateTrigger, false);
                mBtnDelete = mGo.FindByFullPath("BtnDelete");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnDelete, this.OnBtnDeleteTrigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The avatar widget is attached to the head node once at load and then reused for
                // every row this cell shows.
                mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
                mUIPlayerAvatar.ShowDefaultClickPlayerAvatar = true;
            }

            protected override void OnHide()
            {
                // With the data cleared, a translation that arrives after hiding fails the content
                // check in OnTranslated and is dropped.
                mData = null;
                base.OnHide();
            }

            private void OnBtnUpvoteTrigger(GameObject go, PointerEventData data)
            {
                OnClickUpvote?.Invoke(mData);
            }

            private void OnBtnToggleTranslateTrigger(GameObject go, PointerEventData data)
            {
                // The flag flips at once, but the translated text only appears when OnTranslated
                // runs; switching back restores mData.content right away.
                if (mIsOriginalContent)
                {
                    mIsOriginalContent = false;
                    ChatTranslationManager.TranslateMessageConsiderWhiteList(mData.content, OnTranslated, true);
                }
                else
                {
                    mIsOriginalContent = true;
                    mTextMessage.text = mData.content;
                }
            }

            /// <summary>
            /// Applies a translation only if it succeeded, the cell is still active and the cell
            /// still holds the same source text. A cell that was reused for another row or hidden
            /// in the meantime ignores the result. The response items are mapped into a pooled
            /// dictionary, which the using declaration returns when the method exits.
            /// </summary>
            private void OnTranslated(bool success, string originalText, List<TGS.TranslationResponseItem> items)
            {
                if (!success || !IsActive || mData?.content != originalText)
                {
                    return;
                }
                using var _ = GameCommon.Pool.DictionaryPool<string, string>.Get(out var dict);
                ChatTranslationManager.GetTranslationResponseDict(originalText, items, dict);
                string displayText = ChatHelper.GetTranslatedContent(dict);
                mTextMessage.text = displayText;
            }

            private void OnBtnDeleteTrigger(GameObject go, PointerEventData data)
            {
                OnClickDelete?.Invoke(mData);
            }

            /// <summary>
            /// Set by the owning window on each cell refresh; the private getters mean only this
            /// row invokes them.
            /// </summary>
            public Action<MessageBoardItem> OnClickUpvote { private get; set; }

            public Action<MessageBoardItem> OnClickDelete { private get; set; }

            /// <summary>
            /// Binds a row and resets it to the original text. The vote icon is lit when the local
            /// player ID is in upvotes, the count comes from upvotes.Count, and the delete button
            /// shows only on the player's own messages.
            /// </summary>
            public void Refresh(MessageBoardItem data, bool isTop1)
            {
                mData = data;
                mGoBgTop1.SetActive(isTop1);
                UIHelper.ShowPlayerBasicCacheInfo(data.authorID, mTextName, mUIPlayerAvatar);
                mTextMessage.text = data.content;
                mIsOriginalContent = true;
                mTextTime.text = UIHelper.FormatDateTime(data.timestamp);
                if (data.upvotes.Contains(Logic.G.PlayerID))
                {
                    mImgUpvoteGrey.enabled = false;
                    mImgUpvoteLight.enabled = true;
                }
                else
                {
                    mImgUpvoteGrey.enabled = true;
                    mImgUpvoteLight.enabled = false;
                }
                mTextUpvoteNum.text = UIHelper.ExchangeValue(data.upvotes.Count);
                mBtnDelete.SetActive(data.authorID == Logic.G.PlayerID);
            }
        }
    }
}
