/*
 * A popup that shows who has added one reply emoji to a chat message, and lets the local player
 * toggle that emoji. OnShown starts an async request for the expression's player list and does not
 * wait for it. When the OnGetExpressionCharacterList event arrives for the same room and message
 * DBId, RefreshAll updates the add/reduce labels, the title count and the icon. It then starts
 * RefreshNameContent, which loads up to four player names from the player cache and writes them
 * comma-separated. The emoji button toggles the expression and the detail button opens
 * UIChatEmjoyReplyDetail; both close this popup.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// clickSmileyId is the reply-emoji config id. It is used both to look up CChatEmojyReply and
    /// to query the message's expression owners.
    /// </summary>
    public class UIChatIReplyEmjoyContentPopData : UIData
    {
        public ChatMessagePackage message;
        public int clickSmileyId;
        public RectTransform rect;
        
    }

    [Identifier(-787667030)]
    [UIDescribe("Assets/Res/UI/Prefab/Chat/UIChatIReplyEmjoyContentPop.prefab")]
    public class UIChatIReplyEmjoyContentPop : UIBase<UIChatIReplyEmjoyContentPopData>
    {
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GARBEZOText mGARBEZOTextContent;
        protected GARBEZOText mGARBEZOTextAddText;
        protected GARBEZOText mGARBEZOTextReduceText;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GARBEZOImage mGARBEZOImageIcon;
        protected GameObject mBtnTouch;
        protected GameObject mBtnEmjoyBtn;
        protected GameObject mBtnDetailBtn;

        /// <summary>
        /// Maps player id to display name for the current content line. It is cleared on each
        /// refresh, and because it is keyed by id, a repeated cache entry is written only once.
        /// </summary>
        Dictionary<long,string> names = new Dictionary<long,string>();

        private void OnAutoLoad()
        {
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            mGARBEZOTextContent = GameObject.GetComponent<GARBEZOText>("Touch/Root/Content");
            mGARBEZOTextAddText = GameObject.GetComponent<GARBEZOText>("Touch/Root/EmjoyBtn/AddText");
            mGARBEZOTextReduceText = GameObject.GetComponent<GARBEZOText>("Touch/Root/EmjoyBtn/ReduceText");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Touch/Root/Title/Title");
            mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Touch/Root/EmjoyBtn/Icon");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Touch/Root/EmjoyBtn", OnBtnEmjoyBtnTrigger, out mBtnEmjoyBtn);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Touch/Root/DetailBtn", OnBtnDetailBtnTrigger, out mBtnDetailBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The result is not awaited here. The UI fills in when OnGetExpressionCharacterList
            // fires for this message.
            G.Player.GetMeta<SocialMeta>().Mgr
                .GetExpressionCharacterListAsync((ChatRoomName)Data.message.GetChannelID(), Data.message.DBId,
                    Data.clickSmileyId);
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rect, ArrowDir.YAxis).Forget();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        public void RefreshAll()
        {
            // Events can arrive after the popup's data has gone, so a missing message means
            // nothing is redrawn.
            if (Data?.message == null)
            {
                return;
            }
            // If the local player already has this emoji on the message, the Reduce label shows;
            // otherwise the Add label shows. This matches what the emoji button's toggle will do.
            var isPlayerAdd = Data.message.IsOwnExpressionPlayerID(Data.clickSmileyId,G.PlayerID);
            mGARBEZOTextAddText.gameObject.SetActive(!isPlayerAdd);
            mGARBEZOTextReduceText.gameObject.SetActive(isPlayerAdd);
            var ownerPalyerIDs = Data.message.GetExpressionPlayerIDs(Data.clickSmileyId);
            var config = CChatEmojyReply.I(Data.clickSmileyId);
            // The owner count falls back to 0 when the id list is null. The emoji's name is
            // localized before it is formatted into the title.
            mGARBEZOTextTitle.text = LocalizationMgr.Format("Text_ChatEmjoyReplyTitle", ownerPalyerIDs?.Count??0,LocalizationMgr.Get(config.Name));
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, config.DKicon);
            // The name loading runs on its own task, so the title and icon appear without waiting
            // for the player cache.
            RefreshNameContent().Forget();
        }

        public async UniTask RefreshNameContent()
        {
            var ownerPalyerIDs = Data.message.GetExpressionPlayerIDs(Data.clickSmileyId);
            // With no owners, the content line is emptied rather than left showing names from an
            // earlier refresh.
            if (ownerPalyerIDs == null || ownerPalyerIDs.Count == 0)
            {
                mGARBEZOTextContent.text = string.Empty;
                return;
            }

            // Only the first four owners are named. For example, 10 owners gives the first 4 ids,
            // and 3 owners gives all 3. The HashSet also drops any duplicate ids among them.
            int count = Mathf.Min(ownerPalyerIDs.Count,4);
            var showPlayerIDs = new HashSet<long>(ownerPalyerIDs.GetRange(0,count));
            
            // The token from GetCancellationTokenOnHide is passed in, so the cache request is tied
            // to this popup's hide.
            IReadOnlyList<PlayerCacheInfoNew>
                cacheInfos = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCachesAsync(showPlayerIDs,
                    null, false, GetCancellationTokenOnHide());
            names.Clear();
            if (cacheInfos != null)
            {
                foreach (var res in cacheInfos)
                {
                    // Missing cache results are skipped, so the line can name fewer than four
                    // players.
                    if (res == null)
                    {
                        continue;
                    }
                    names[res.playerID] = res.playerName;
                }
            }

            var contentStr = string.Join(",", names.Values);
            // The joined names are converted to display text sized to the content's own
            // RectTransform.
            mGARBEZOTextContent.text = UIHelper.ConvertToDisplayShortText(contentStr,mGARBEZOTextContent,mGARBEZOTextContent.transform as RectTransform);
        }

        void OnGetExpressionCharacterList(ChatRoomName roomName, long dbid)
        {
            // The event fires for any message's expression list, so anything that doesn't match
            // this popup's room and DBId is ignored.
            if (Data?.message == null || roomName != Data.message.GetChannelID() || dbid != Data.message.DBId)
            {
                return;
            }
            RefreshAll();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<ChatRoomName, long>(TEventType.OnGetExpressionCharacterList,OnGetExpressionCharacterList,this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnTouchTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnEmjoyBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (Data?.message == null)
            {
                return;
            }
            G.Player.GetMeta<SocialMeta>().Mgr.RemoveOrAddExpression(
                (ChatRoomName)Data.message.GetChannelID(),
                Data.message.DBId,
                Data.clickSmileyId);
            CloseSelf();
        }
        
        

        private void OnBtnDetailBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The detail window gets the same message and emoji id, and this popup closes right
            // after opening it.
            WndMgr.Show<UIChatEmjoyReplyDetail>(new UIChatEmjoyReplyDetailData()
            {
                message = Data.message,
                clickSmileyId = Data.clickSmileyId
            });
            CloseSelf();
        }
    }
}
