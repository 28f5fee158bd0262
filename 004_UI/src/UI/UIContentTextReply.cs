/*
 * Shows a short quote of the message being replied to, as a sender name plus content cut to a
 * width-based length. BindReplyData stores the payload and its database id, then takes the text
 * from either a text payload or custom info. System and NPC messages get their name straight away.
 * Player messages get theirs through a player-cache callback, which also sets the content. A click
 * hands the whole widget to mOnClickCallback, so callers can read Payload and DbId from it.
 */
using System;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    /// <summary> 文字回应组件 </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentTextReply.prefab")]
    public class UIContentTextReply : UIWidget
    {
        public Action<UIContentTextReply> mOnClickCallback;
        public Logic.ChatPayloadPackage Payload { get; private set; }
        public long DbId { get; private set; }
        GARBEZORichText mGARBEZORichTextContent;
        GARBEZOText mGARBEZOTextName;
        GARBEZOImage mGARBEZOImageRoot;
        GameObject mBtnRoot;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        public UIChatMaxLayout ChatMaxLayout { get; set; }
        /// <summary>
        /// The limit passed to the short-text converter. The width is this widget's own rect,
        /// overridden by ChatMaxLayout's MaxWidth, or by its rect width when MaxWidth is not
        /// positive.
        /// </summary>
        int MaxWordLength
        {
            get
            {
                //父节点宽度
                float parentWith = ((RectTransform)mGo.transform).rect.width;
                if (ChatMaxLayout != null)
                {
                    var maxWidth = ChatMaxLayout.MaxWidth;
                    parentWith = maxWidth > 0? maxWidth : ((RectTransform)ChatMaxLayout.transform).rect.width;
                }

                //富文本的字体大小
                var fontSize = mGARBEZORichTextContent.fontSize;

                //一行放几个文字(一个中文占2个字符)
                var oneLine = (int)(parentWith / fontSize);

                // Example: width 600 with font size 30 gives 20 per line, returned as 80.
                return oneLine * 4;
            }
        }
        public void BindReplyData(ChatPayloadPackage payload, long dbid)
        {
            Show();

            // Set before any early return, so a click on an empty reply still reports the right
            // payload and id.
            Payload = payload;
            DbId = dbid;
            
            string contentStr = "";
            
            if (payload.CurPayloadType == TGS.Chat.PayloadType.TextValue)
            {
                var textPayloadVal = payload.Payload.textPayloadValue;
                if (textPayloadVal == null || string.IsNullOrEmpty(textPayloadVal.content))
                {
                    // An empty text payload leaves the name and content from the previous binding.
                    return;
                }

                contentStr = textPayloadVal.content;
            }
            else if(payload.CurPayloadType == TGS.Chat.PayloadType.UserDefine)
            {
                // Custom-defined payloads use their Content, or an empty string when there is no
                // info.
                contentStr = payload.UserDefineInfo?.Content??"";
            }
            else
            {
                return;
            }

            contentStr = UIHelper.ConvertToDisplayText(contentStr);

            if (payload.IsSystem)
            {
                if (payload.IsNpc)
                {
                    var npcID = payload.NpcID;
                    mGARBEZOTextName.text = LocalizationMgr.Get(CNPC.I(npcID)?.name ?? "");
                }
                else
                {
                    mGARBEZOTextName.text = LocalizationMgr.Get("Text_Chat_system_message");
                }
                
                // System and NPC replies are shortened and shown straight away, with no cache
                // lookup.
                contentStr = UIHelper.ConvertToDisplayShortText(contentStr, MaxWordLength, null);
                mGARBEZORichTextContent.text = contentStr;
                return;
            }

            // For players, both name and content are set only inside the callback. Until it runs,
            // the content label keeps its old text.
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZORichText>(payload.Head.PlayerID, mGARBEZORichTextContent, null, null, null, "", true, HandlePlayerBasicInfo);
            void HandlePlayerBasicInfo(alteria.PlayerCacheInfoNew p)
            {
                var namestr = UIChatHelper.FormatPlayerNameInSocialByUnifyInfo(p, false);
                // MaxWordLength is read when the callback runs, so it uses the layout width at
                // that moment.
                contentStr = UIHelper.ConvertToDisplayShortText(contentStr, MaxWordLength, null);
                mGARBEZOTextName.text = namestr;
                mGARBEZORichTextContent.text = contentStr;
            }
        }

        void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // Passes the widget itself so the handler can read Payload and DbId.
            mOnClickCallback?.Invoke(this);
        }

        public UIContentTextReply()
        {
        }

        public UIContentTextReply(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGARBEZORichTextContent = mGo.GetComponent<GARBEZORichText>("Root/Content");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Root/Name");
            mGARBEZOImageRoot = mGo.GetComponent<GARBEZOImage>("Root");
            mBtnRoot = mGo.FindByFullPath("Root");
            // The listener sits on Root, the same object as the background image, so a click
            // anywhere on the reply triggers it.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger, false);
        }
    }
}
