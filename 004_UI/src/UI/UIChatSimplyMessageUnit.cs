/*
 * Renders one chat message as a single shortened line in either a player layout or a system
 * layout. RefreshBarFuncMessage first takes the raw text from the payload: plain text, or for
 * pass-on messages a share title or custom content. It then adds a colored speaker label and
 * shortens the result to the given width. Player names and union server names come from cache
 * lookups whose callbacks write the text, so the line can change after the call returns.
 * Unsupported payload types and empty text payloads leave the unit unchanged.
 */
using UnityEngine.UI;
using UnityEngine;
using Logic;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe(typeof(UIChatSimplyPanel), "Root/BG/UIChatSimplyUnit/viewport/content/cont_left_head")]
    public partial class UIChatSimplyMessageUnit : UIWidget
    {
        /* Methods begin */
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// 刷新信息按钮部分信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="widthRect">组件宽度</param>
        public void RefreshBarFuncMessage(ChatMessagePackage message, RectTransform widthRect)
        {
            string messageStr;
            var payload = message.RawMessage.payload;
            switch (payload.payloadTypeInEnum)
            {
                case TGS.Chat.PayloadType.TextPayload:
                    var textPayload = payload.textPayloadValue;
                    // An empty text payload returns early, so the unit keeps whatever it showed
                    // before.
                    if (textPayload == null || string.IsNullOrEmpty(textPayload.content))
                        return;
                    messageStr = payload.textPayloadValue.content;
                    break;
                case TGS.Chat.PayloadType.PassOn:
                    var info = message.UserDefineInfo;
                    // Share messages show the share title, and other pass-on messages show
                    // Content; missing fields fall back to an empty string.
                    if (info != null && info.chatType == alteria.ChatUserDefineType.Share)
                    {
                        messageStr = message.UserDefineInfo?.shareInfo?.Title ?? "";
                    }
                    else
                    {
                        messageStr = message.UserDefineInfo?.Content ?? "";
                    }
                    break;
                default:
                    return;
            }
            
            messageStr = UIHelper.ConvertToDisplayText(messageStr);

            if (message.IsSystem)
            {
                if (message.UserDefineInfo?.chatType == alteria.ChatUserDefineType.Npc)
                {
                    // A missing npcId becomes 0 and a missing config gives an empty name key, so
                    // the line still formats, with an empty label.
                    var npcCfg = GameCommon.Cfg.CNPC.I(message.UserDefineInfo?.npcChatInfo?.npcId ?? 0);
                    messageStr = LocalizationMgr.Format("<color=#3CECF8>{0}：</color>{1}", new object[] { LocalizationMgr.Get(npcCfg?.name ?? ""), messageStr });
                }
                else if (message.UserDefineInfo?.chatType == alteria.ChatUserDefineType.Marquee)
                {
                    var extraInfo = message.UserDefineInfo?.marqueeInfo?.detailInfo?.extraInfo;
                    // Marquee text is rebuilt only when both a union id and a tile id are
                    // positive; otherwise messageStr keeps the converted raw text and is shortened
                    // below.
                    if (extraInfo != null && extraInfo.unionID > 0 && extraInfo.tileID > 0)
                    {
                        UIHelper.ShowUnionBasicCacheInfo<GARBEZO.UI.GARBEZORichText>(extraInfo.unionID, mTextMessage, onGetCacheCallback: unionCache =>
                        {
                            // Overwrites the first content argument in the message's own marquee
                            // data with the server name, then reads Content.
                            if (message.UserDefineInfo.marqueeInfo.detailInfo.contentArgs.Count > 0)
                            {
                                message.UserDefineInfo.marqueeInfo.detailInfo.contentArgs[0] = unionCache.ShowServerName;
                            }

                            messageStr = message.UserDefineInfo.marqueeInfo.Content;
                            // messageStr is captured by this closure, so if the callback runs
                            // before the lines below, they shorten and show the marquee content;
                            // if it runs later, this unshortened text replaces what they wrote.
                            mGARBEZORichTextSystemMessage.text = messageStr;
                        }, showServerName: false);
                    }
                }
                else
                {
                    messageStr = LocalizationMgr.Format("<color=#3CECF8>{0}：</color>{1}", new object[] { LocalizationMgr.Get("Text_Chat_system_message"), messageStr });
                }

                // Shortening measures against mTextMessage, even though the result is written to
                // the system text.
                messageStr = UIHelper.ConvertToDisplayShortText(messageStr, mTextMessage, widthRect);

                mGoMessageRoot.SetActive(false);
                mGoSystemMessageRoot.SetActive(true);
                mGARBEZORichTextSystemMessage.text = messageStr;
            }
            else
            {
                // Player path: nothing is shown until the cache callback runs. The callback
                // formats the name with cross-server awareness taken from the channel, shortens
                // the line, then activates the player root.
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZO.UI.GARBEZORichText>(message.PlayerID, mTextMessage, onGetCacheCallback: p =>
                {
                    ChatRoomName channelId = message.GetChannelID();
                    // 当前房间是否来自跨服
                    var strName = UIChatHelper.FormatPlayerNameInSocialByUnifyInfo(p, channelId.IsCrossServerChat());
                    messageStr = LocalizationMgr.Format("<color=#3CECF8>{0}：</color>{1}", new object[] { strName, messageStr });
                    messageStr = UIHelper.ConvertToDisplayShortText(messageStr, mTextMessage, widthRect);
                
                    mGoMessageRoot.SetActive(true);
                    mGoSystemMessageRoot.SetActive(false);
                    mTextMessage.text = messageStr;
                });
            }
        }

        public void Refresh(string str)
        {
            mTextMessage.text = str;
        }

        /// <summary>
        /// Reads the size from the player message text, not the system text.
        /// </summary>
        public float FontSize => mTextMessage.fontSize;
        
        /*Methods end*/
    }
}
