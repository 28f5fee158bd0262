/*
 * Wraps one user-defined chat message whose chatType selects one of four payloads: marquee, share,
 * NPC chat or file. It uses the same Encode, Decode and Reset scheme as ChatShareInfo, with the
 * share payload being a nested ChatShareInfo under field 3. Content is built lazily from the
 * payload chosen by chatType and cached in mContent, and OnLanguageChanged drops that cache so the
 * next read rebuilds the text. IsCenterShow decides whether a marquee is shown centered, based on
 * its config row.
 */
using System;
using System.Collections.Generic;
using TGS;
using GARBEZO.Google.Protobuf;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using MongoDB.Bson;
using UI;
using GARBEZO.Localization;
using System.IO;

namespace alteria
{
    public sealed class ChatUserDefineInfo : IMessage
    {
        /// <summary>
        /// Cache for Content; null or empty means it has not been built yet. BsonIgnore keeps it
        /// out of BSON documents.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        private string mContent;
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        private string mTitle;
        
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            get
            {
                // The text is rebuilt only while the cache is null or empty, so a payload that
                // gives an empty string is asked again on each read. For example, ChatShareInfo's
                // Content gives "" for None.
                if (string.IsNullOrEmpty(mContent))
                {
                    switch (chatType)
                    {
                        // Reads the payload for the chosen type, so that payload must be set. A
                        // type not listed leaves mContent as it was, which is null until this
                        // getter fills it.
                        case ChatUserDefineType.Marquee: mContent = marqueeInfo.Content; break;
                        case ChatUserDefineType.Share: mContent = shareInfo.Content; break;
                        case ChatUserDefineType.Npc: mContent = npcChatInfo.Content; break;
                        case ChatUserDefineType.File: mContent = fileChatInfo.Content; break;
                        default: break;
                    }
                }
                return mContent;
            }
        }

        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Title
        {
            get
            {
                if (string.IsNullOrEmpty(mTitle))
                {
                    switch (chatType)
                    {
                        // Marquee returns marqueeInfo.Title on each call without storing it in
                        // mTitle. Other types return mTitle, which only OnLanguageChanged writes,
                        // and then only to null.
                        case ChatUserDefineType.Marquee: return marqueeInfo.Title;
                        default: break;
                    }
                }
                return mTitle;
            }
        }

        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public bool IsCenterShow
        {
            get
            {
                switch (chatType)
                {
                    case ChatUserDefineType.Marquee:
                        // A missing marquee payload falls back to config id 0.
                        int cfgID = marqueeInfo == null ? 0 : marqueeInfo.cfgID;
                        // If CMarqueeRuntips.I returns null, PrefabType counts as 0 and the result
                        // is true. Otherwise a row with PrefabType 0 gives true and, for example,
                        // PrefabType 1 gives false.
                        return (CMarqueeRuntips.I(cfgID)?.PrefabType ?? 0) == 0;
                    default: break;
                }
                // Types other than Marquee are never shown centered.
                return false;
            }
        }
        
        /// <summary>
        /// Clears both caches so that Content is rebuilt with the new language's strings, because
        /// ChatShareInfo's text comes from LocalizationMgr at build time. Decode and Reset leave
        /// these caches untouched.
        /// </summary>
        public void OnLanguageChanged()
        {
            mContent = null;
            mTitle = null;
        }
        public ChatUserDefineType chatType { get; set; }

        public ChatAnnounceMarqueeInfo marqueeInfo { get; set; }

        public ChatShareInfo shareInfo { get; set; }

        public NpcChatInfo npcChatInfo { get; set; }

        public FileChatInfo fileChatInfo { get; set; }

        /// <summary>
        /// Field 1 is chatType (tag 8), and fields 2 to 5 are the payloads (tags 18 to 42). Every
        /// non-null payload is written whatever chatType is.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.chatType != ChatUserDefineType.None)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.chatType);
            }
            if(this.marqueeInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                    
                if (null != this.marqueeInfo)
                {
                    this.marqueeInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.shareInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                    
                if (null != this.shareInfo)
                {
                    this.shareInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.npcChatInfo != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                    
                if (null != this.npcChatInfo)
                {
                    this.npcChatInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.fileChatInfo != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                    
                if (null != this.fileChatInfo)
                {
                    this.fileChatInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Clears the wire fields before reading, as ChatShareInfo.Decode does, then builds a fresh
        /// payload for each nested field it meets and skips unknown tags.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.chatType = ChatUserDefineType.None;
            this.marqueeInfo = null;
            this.shareInfo = null;
            this.npcChatInfo = null;
            this.fileChatInfo = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.chatType = (ChatUserDefineType)reader.ReadEnum(); break;
                    case 18:
                        {
                            this.marqueeInfo = new ChatAnnounceMarqueeInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.marqueeInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 26:
                        {
                            // The nested share is read by ChatShareInfo.Decode, whose tag loop
                            // runs inside this ReadMessageStart and ReadMessageEnd pair.
                            this.shareInfo = new ChatShareInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.shareInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 34:
                        {
                            this.npcChatInfo = new NpcChatInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.npcChatInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 42:
                        {
                            this.fileChatInfo = new FileChatInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.fileChatInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    default: reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Keeps the cached mContent and mTitle; only OnLanguageChanged clears them.
        /// </summary>
        public void Reset()
        {
            this.chatType = ChatUserDefineType.None;
            this.marqueeInfo = null;
            this.shareInfo = null;
            this.npcChatInfo = null;
            this.fileChatInfo = null;
        }
    }
}
