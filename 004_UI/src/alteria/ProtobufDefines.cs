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
    public sealed class ChatShareInfo : IMessage
    {
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            // Entity and UnionHelp read their sub-object directly, so those share types need
            // entityInfo or unionHelpInfo set. A null sub-object throws here.
            get
            {
                // Any share type not listed, including None, yields an empty string.
                switch (shareType)
                {
                    case ChatShareType.Entity: return LocalizationMgr.Format("Text_Map_Unit_Share_desc_1", entityInfo.Content);
                    case ChatShareType.UnionRecruit: return LocalizationMgr.Get("Text_Chat_share_union_simple");
                    case ChatShareType.Mail: return LocalizationMgr.Get("Text_Log_Share_Title");
                    case ChatShareType.UnionHelp: return UIHelper.GetUnionHelpDesc(unionHelpInfo.helpInfo);
                    case ChatShareType.HeroEquip: return LocalizationMgr.Get("Text_Map_Unit_Share_HeroEquip_Title");
                    case ChatShareType.ShipEquip: return LocalizationMgr.Get("Text_Map_Unit_Share_ShipEquip_Title");
                    case ChatShareType.ItemInfo: return LocalizationMgr.Get("Text_Chat_Share_Title");
                    case ChatShareType.HeroInfo: return LocalizationMgr.Get("Text_Chat_Share_Title_hero");
                    case ChatShareType.ManufactureInfo: return LocalizationMgr.Get("Text_Chat_Share_Title_bp");
                    case ChatShareType.ActivityDonateInfo: return LocalizationMgr.Get("Text_Chat_Share_title_guild");
                    case ChatShareType.NewsInfo: return LocalizationMgr.Get("Text_NewsMain_Title");
                    case ChatShareType.HeroSecret: return LocalizationMgr.Get("Text_ChatShare_HeroSecret_Title");
                    // Visit and HeroSticker use different keys for Content and Title. Every other
                    // type uses the same key for both, except Entity.
                    case ChatShareType.Visit: return LocalizationMgr.Get("Text_Invite_visit_tip4");
                    case ChatShareType.HeroSticker: return LocalizationMgr.Get("Text_ShareStickerTips2");
                    default: return "";
                }
            }
        }

        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Title
        {
            get
            {
                switch (shareType)
                {
                    case ChatShareType.Entity: return LocalizationMgr.Get("Text_Map_Unit_Share_desc_2");
                    case ChatShareType.UnionRecruit: return LocalizationMgr.Get("Text_Chat_share_union_simple");
                    case ChatShareType.Mail: return LocalizationMgr.Get("Text_Log_Share_Title");
                    case ChatShareType.UnionHelp: return UIHelper.GetUnionHelpDesc(unionHelpInfo.helpInfo);
                    case ChatShareType.HeroEquip: return LocalizationMgr.Get("Text_Map_Unit_Share_HeroEquip_Title");
                    case ChatShareType.ShipEquip: return LocalizationMgr.Get("Text_Map_Unit_Share_ShipEquip_Title");
                    case ChatShareType.ItemInfo: return LocalizationMgr.Get("Text_Chat_Share_Title");
                    case ChatShareType.HeroInfo: return LocalizationMgr.Get("Text_Chat_Share_Title_hero");
                    case ChatShareType.ManufactureInfo: return LocalizationMgr.Get("Text_Chat_Share_Title_bp");
                    case ChatShareType.ActivityDonateInfo: return LocalizationMgr.Get("Text_Chat_Share_title_guild");
                    case ChatShareType.NewsInfo: return LocalizationMgr.Get("Text_NewsMain_Title");
                    case ChatShareType.HeroSecret: return LocalizationMgr.Get("Text_ChatShare_HeroSecret_Title");
                    case ChatShareType.Visit: return LocalizationMgr.Get("Text_Invite_visit_tip3");
                    case ChatShareType.HeroSticker: return LocalizationMgr.Get("Text_ShareStickerTips1");
                    default: return "";
                }
            }
        }

        public ChatShareType shareType { get; set; }

        public ChatShareEntityInfo entityInfo { get; set; }

        public ChatShareUnionRecruitInfo unionRecruitInfo { get; set; }

        public ChatShareMailInfo mailInfo { get; set; }

        public ChatShareUnionHelpInfo unionHelpInfo { get; set; }

        public ChatShareShipEquipInfo shipEquipInfo { get; set; }

        public ChatShareHeroEquipInfo heroEquipInfo { get; set; }

        public ChatShareItemInfo itemInfo { get; set; }

        public ChatShareHeroInfo heroInfo { get; set; }

        public ChatShareActivityDonateInfo activityDonateInfo { get; set; }

        public ChatShareNewsInfo newsInfo { get; set; }

        public ChatShareHeroSecretInfo heroSecretInfo { get; set; }

        public ChatShareVisitInfo visitInfo { get; set; }

        public ChatShareHeroStickerInfo heroStickerInfo { get; set; }
    
        /// <summary>
        /// Tags are protobuf keys, (field number &lt;&lt; 3) | wire type. For example 8 = field 1
        /// as a varint and 18 = field 2 as a length-delimited message. Changing a tag breaks
        /// readers that expect the old layout.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // Default values are left out of the stream. Decode restores them because it resets
            // every field before reading.
            if (this.shareType != ChatShareType.None)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.shareType);
            }
            if(this.entityInfo != null)
            {
                // Sub-messages are written only when non-null, so a null and an empty sub-object
                // encode differently. An empty one still writes the tag and an empty body.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                    
                if (null != this.entityInfo)
                {
                    this.entityInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.unionRecruitInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                    
                if (null != this.unionRecruitInfo)
                {
                    this.unionRecruitInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.mailInfo != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                    
                if (null != this.mailInfo)
                {
                    this.mailInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.unionHelpInfo != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                    
                if (null != this.unionHelpInfo)
                {
                    this.unionHelpInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.shipEquipInfo != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                    
                if (null != this.shipEquipInfo)
                {
                    this.shipEquipInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.heroEquipInfo != null)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                    
                if (null != this.heroEquipInfo)
                {
                    this.heroEquipInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.itemInfo != null)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                    
                if (null != this.itemInfo)
                {
                    this.itemInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.heroInfo != null)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();
                    
                if (null != this.heroInfo)
                {
                    this.heroInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.activityDonateInfo != null)
            {
                writer.WriteTag(82);
                writer.WriteMessageStart();
                    
                if (null != this.activityDonateInfo)
                {
                    this.activityDonateInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.newsInfo != null)
            {
                writer.WriteTag(90);
                writer.WriteMessageStart();
                    
                if (null != this.newsInfo)
                {
                    this.newsInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.heroSecretInfo != null)
            {
                writer.WriteTag(98);
                writer.WriteMessageStart();
                    
                if (null != this.heroSecretInfo)
                {
                    this.heroSecretInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.visitInfo != null)
            {
                writer.WriteTag(106);
                writer.WriteMessageStart();
                    
                if (null != this.visitInfo)
                {
                    this.visitInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(this.heroStickerInfo != null)
            {
                writer.WriteTag(114);
                writer.WriteMessageStart();
                    
                if (null != this.heroStickerInfo)
                {
                    this.heroStickerInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// The decoder needs nothing from the previous state, because all fields are cleared first.
        /// This lets a pooled instance be reused across messages.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.shareType = ChatShareType.None;
            this.entityInfo = null;
            this.unionRecruitInfo = null;
            this.mailInfo = null;
            this.unionHelpInfo = null;
            this.shipEquipInfo = null;
            this.heroEquipInfo = null;
            this.itemInfo = null;
            this.heroInfo = null;
            this.activityDonateInfo = null;
            this.newsInfo = null;
            this.heroSecretInfo = null;
            this.visitInfo = null;
            this.heroStickerInfo = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.shareType = (ChatShareType)reader.ReadEnum(); break;
                    case 18:
                        {
                            this.entityInfo = new ChatShareEntityInfo();
                            // The sub-object is created before its body is read. If
                            // ReadMessageStart returns false it stays allocated but empty, so
                            // callers see non-null with default fields.
                            if (reader.ReadMessageStart())
                            {
                                this.entityInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 26:
                        {
                            this.unionRecruitInfo = new ChatShareUnionRecruitInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.unionRecruitInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 34:
                        {
                            this.mailInfo = new ChatShareMailInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.mailInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 42:
                        {
                            this.unionHelpInfo = new ChatShareUnionHelpInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.unionHelpInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 50:
                        {
                            this.shipEquipInfo = new ChatShareShipEquipInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.shipEquipInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 58:
                        {
                            this.heroEquipInfo = new ChatShareHeroEquipInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.heroEquipInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 66:
                        {
                            this.itemInfo = new ChatShareItemInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.itemInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 74:
                        {
                            this.heroInfo = new ChatShareHeroInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.heroInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 82:
                        {
                            this.activityDonateInfo = new ChatShareActivityDonateInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.activityDonateInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 90:
                        {
                            this.newsInfo = new ChatShareNewsInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.newsInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 98:
                        {
                            this.heroSecretInfo = new ChatShareHeroSecretInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.heroSecretInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 106:
                        {
                            this.visitInfo = new ChatShareVisitInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.visitInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 114:
                        {
                            this.heroStickerInfo = new ChatShareHeroStickerInfo();
                            if (reader.ReadMessageStart())
                            {
                                this.heroStickerInfo.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    // Unknown tags are skipped rather than rejected. Streams that carry fields
                    // this build does not know still decode.
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.shareType = ChatShareType.None;
            this.entityInfo = null;
            this.unionRecruitInfo = null;
            this.mailInfo = null;
            this.unionHelpInfo = null;
            this.shipEquipInfo = null;
            this.heroEquipInfo = null;
            this.itemInfo = null;
            this.heroInfo = null;
            this.activityDonateInfo = null;
            this.newsInfo = null;
            this.heroSecretInfo = null;
            this.visitInfo = null;
            this.heroStickerInfo = null;
        }
    }

    public sealed class ChatUserDefineInfo : IMessage
    {
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        private string mContent;
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        private string mTitle;
        
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            // The result is cached in mContent until OnLanguageChanged clears it. An empty result
            // is not treated as cached, so it is rebuilt on every call.
            get
            {
                if (string.IsNullOrEmpty(mContent))
                {
                    switch (chatType)
                    {
                        // The matching sub-info must be non-null for the current chatType, or this
                        // throws.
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
            // Unlike Content, the marquee title is returned without being stored, so mTitle stays
            // empty here and is looked up each call.
            get
            {
                if (string.IsNullOrEmpty(mTitle))
                {
                    switch (chatType)
                    {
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
            // Only marquees can be centered. A missing marqueeInfo is looked up as config 0. A
            // missing config row or a PrefabType of 0 both mean centered.
            get
            {
                switch (chatType)
                {
                    case ChatUserDefineType.Marquee:
                        int cfgID = marqueeInfo == null ? 0 : marqueeInfo.cfgID;
                        return (CMarqueeRuntips.I(cfgID)?.PrefabType ?? 0) == 0;
                    default: break;
                }
                return false;
            }
        }
        
        /// <summary>
        /// Call this after a locale switch so Content and Title are rebuilt in the new language on
        /// next access.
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

        public void Reset()
        {
            this.chatType = ChatUserDefineType.None;
            this.marqueeInfo = null;
            this.shareInfo = null;
            this.npcChatInfo = null;
            this.fileChatInfo = null;
        }
    }

    public sealed class NpcChatInfo : IMessage
    {
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            get
            {
                // For Tid, content holds a localization key, not display text. For Text, it is
                // shown as is.
                switch (chatType)
                {
                    case NpcChatType.Text: return content;
                    case NpcChatType.NewSeaarea: return LocalizationMgr.Get("Text_NewSeaOpenWelcome");
                    case NpcChatType.WonderOpen: return LocalizationMgr.Get("Text_LairOpen_Title");
                    case NpcChatType.Tid: return LocalizationMgr.Get(content);
                    case NpcChatType.WonderEnd: return LocalizationMgr.Get("Text_LairBattleResult_Title");
                    default: return "";
                }
            }
        }

        public string content { get; set; } = "";

        public int npcId { get; set; }

        public List<string> args { get; private set; } = new List<string>();

        public long endTime { get; set; }

        public NpcChatType chatType { get; set; }

    
        public void Encode(CodedOutputStream writer)
        {
            if (this.npcId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.npcId);
            }
            if (!string.IsNullOrEmpty(this.content))
            {
                writer.WriteTag(18);
                writer.WriteString(this.content);
            }
            if (this.endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.endTime);
            }
            // Text is the default type and is never written. A stream without tag 32 decodes back
            // to Text.
            if (this.chatType != NpcChatType.Text)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)this.chatType);
            }
            // args is a repeated string field (field 5). Each element gets its own tag 42, in list
            // order, and empty strings are written too.
            foreach (var arg in args)
            {
                writer.WriteTag(42);
                writer.WriteString(arg);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.npcId = 0;
            this.content = "";
            this.endTime = 0L;
            this.chatType = NpcChatType.Text;
            // args has a private setter, so it is cleared in place rather than replaced.
            // References held by callers see the new contents.
            this.args.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.npcId = reader.ReadInt32(); break;
                    case 18: this.content = reader.ReadString(); break;
                    case 24: this.endTime = reader.ReadInt64(); break;
                    case 32: this.chatType = (NpcChatType)reader.ReadEnum(); break;
                    case 42:
                        string arg = reader.ReadString();
                        args.Add(arg);
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.npcId = 0;
            this.content = "";
            this.endTime = 0L;
            this.chatType = NpcChatType.Text;
            this.args.Clear();
        }
    }

    public sealed class FileChatInfo : IMessage
    {
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            get
            {
                // Only Gif has display text. A cfgId with no emoticon row falls back to an empty
                // key instead of throwing.
                if (fileType == FileChatType.Gif)
                {
                    return LocalizationMgr.Get(CEmoticons.I(cfgId)?.Name ?? "");
                }
                return "";
            }
        }

        public FileChatType fileType { get; set; }

        public int cfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.fileType != FileChatType.None)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.fileType);
            }
            if (this.cfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.cfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.fileType = FileChatType.None;
            this.cfgId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.fileType = (FileChatType)reader.ReadEnum(); break;
                    case 16: this.cfgId = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.fileType = FileChatType.None;
            this.cfgId = 0;
        }
    }

    public sealed class PlayerSummaryUnionInfo : IMessage
    {
        public int unionFlag { get; set; }

        public string unionName { get; set; } = "";

        public long unionLeaderId { get; set; }

        public string unionNickName { get; set; } = "";

        public int memberClassId { get; set; }

        public long unionID { get; set; }

        public int unionNationFlag { get; set; }

        public int rallyMemberCapacity { get; set; }

        public long unionLeaderCityId { get; set; }

        public long shipId { get; set; }
    
        /// <summary>
        /// memberClassId is not copied and keeps whatever value it had before.
        /// </summary>
        public void CopyByUnionSummaryUnionInfo(UnionSummaryUnionInfo unionInfo)
        {
            unionID = unionInfo.unionID;
            unionName = unionInfo.unionName;
            unionNickName = unionInfo.unionNickName;
            unionFlag = unionInfo.unionFlag;
            unionLeaderId = unionInfo.unionLeaderId;
            unionNationFlag = unionInfo.unionNationFlag;
            rallyMemberCapacity = unionInfo.rallyMemberCapacity;
            unionLeaderCityId = unionInfo.unionLeaderCityId;
            shipId = unionInfo.shipId;
        }
    
        public void Encode(CodedOutputStream writer)
        {
            // String fields use wire type 2 (tag 10 = field 1), and integer fields use varint (tag
            // 24 = field 3).
            if (!string.IsNullOrEmpty(unionName))
            {
                writer.WriteTag(10); writer.WriteString(unionName);
            }
            if (!string.IsNullOrEmpty(unionNickName))
            {
                writer.WriteTag(18); writer.WriteString(unionNickName);
            }
            if (unionFlag != 0)
            {
                writer.WriteTag(24); writer.WriteInt32(unionFlag);
            }
            if (unionLeaderId != 0L)
            {
                writer.WriteTag(32); writer.WriteInt64(unionLeaderId);
            }
            if (memberClassId != 0)
            {
                writer.WriteTag(40); writer.WriteInt32(memberClassId);
            }
            if (unionID != 0L)
            {
                writer.WriteTag(48); writer.WriteInt64(unionID);
            }
            if (unionNationFlag != 0)
            {
                writer.WriteTag(56); writer.WriteInt32(unionNationFlag);
            }
            if (rallyMemberCapacity != 0)
            {
                writer.WriteTag(64); writer.WriteInt32(rallyMemberCapacity);
            }
            if (unionLeaderCityId != 0L)
            {
                writer.WriteTag(72); writer.WriteInt64(unionLeaderCityId);
            }
            if (shipId != 0L)
            {
                writer.WriteTag(80); writer.WriteInt64(shipId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.unionName = "";
            this.unionNickName = "";
            this.unionFlag = 0;
            this.unionLeaderId = 0L;
            this.memberClassId = 0;
            this.unionID = 0L;
            this.unionNationFlag = 0;
            this.rallyMemberCapacity = 0;
            this.unionLeaderCityId = 0L;
            this.shipId = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 10: this.unionName = reader.ReadString(); break;
                    case 18: this.unionNickName = reader.ReadString(); break;
                    case 24: this.unionFlag = reader.ReadInt32(); break;
                    case 32: this.unionLeaderId = reader.ReadInt64(); break;
                    case 40: this.memberClassId = reader.ReadInt32(); break;
                    case 48: this.unionID = reader.ReadInt64(); break;
                    case 56: this.unionNationFlag = reader.ReadInt32(); break;
                    case 64: this.rallyMemberCapacity = reader.ReadInt32(); break;
                    case 72: this.unionLeaderCityId = reader.ReadInt64(); break;
                    case 80: this.shipId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.unionName = "";
            this.unionNickName = "";
            this.unionFlag = 0;
            this.unionLeaderId = 0L;
            this.memberClassId = 0;
            this.unionID = 0L;
            this.unionNationFlag = 0;
            this.rallyMemberCapacity = 0;
            this.unionLeaderCityId = 0L;
            this.shipId = 0L;
        }
    }

    public sealed class MapNumericData : IMessage
    {
        public string sourceKey { get; set; } = "";

        public Dictionary<long, long> attrVals { get; private set; } = new Dictionary<long, long>();
    
        /// <summary>
        /// Deep copy: the dictionary is rebuilt, so changing the clone's attrVals does not touch
        /// this instance.
        /// </summary>
        public MapNumericData Clone()
        {
            var obj = new MapNumericData()
            {
                sourceKey = this.sourceKey
            };
            foreach (var val in attrVals)
            {
                obj.attrVals[val.Key] = val.Value;
            }
            return obj;
        }

        /// <summary>
        /// Equal counts plus every key matching with the same value means both maps hold exactly
        /// the same pairs. The order they were filled in does not matter.
        /// </summary>
        public bool Equals(MapNumericData other)
        {
            if (this.sourceKey != other.sourceKey) return false;
            if (this.attrVals.Count != other.attrVals.Count) return false;
            foreach (var data in this.attrVals)
            {
                if (!other.attrVals.ContainsKey(data.Key) || other.attrVals[data.Key] != data.Value) return false;
            }
            return true;
        }
    
        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(this.sourceKey))
            {
                writer.WriteTag(10);
                writer.WriteString(this.sourceKey);
            }
            // Each dictionary pair is written as a nested entry under tag 26 (field 3). Key is
            // field 1 and value is field 2, as in a protobuf map. Pairs come out in Dictionary
            // enumeration order.
            foreach (KeyValuePair<long, long> val in attrVals)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                
                // A zero key or zero value is omitted inside the entry. The decoder defaults both
                // to 0, so a pair like (0, 5) round-trips.
                if (val.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(val.Key);
                }
                if (val.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(val.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.sourceKey = "";
            this.attrVals.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 10: this.sourceKey = reader.ReadString();break;
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0 so an entry missing either field still
                            // yields a pair, for example an empty entry becomes (0, 0).
                            long key1 = 0L;
                            long key2 = 0L;
                            uint num1;
                            while ((num1 = reader.ReadTag()) != 0U)
                            {
                                switch (num1)
                                {
                                    case 8: key1 = reader.ReadInt64();break;
                                    case 16: key2 = reader.ReadInt64();break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws if the same key appears twice in one stream. A
                            // later duplicate does not overwrite an earlier one.
                            attrVals.Add(key1, key2);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.sourceKey = "";
            this.attrVals.Clear();
        }
    }

    public sealed class TroopSoldierDetailInfo : IMessage
    {
        public int soldierId { get; set; }

        public int totalCount { get; set; }

        public int minorCount { get; set; }

        public int seriousCount { get; set; }

        public int deathCount { get; set; }

        public int healthCount { get; set; }

        /// <summary>
        /// All six counters are copied, so the clone matches field for field.
        /// </summary>
        public TroopSoldierDetailInfo Clone()
        {
            return new TroopSoldierDetailInfo()
            {
                soldierId = this.soldierId,
                seriousCount = this.seriousCount,
                minorCount = this.minorCount,
                deathCount = this.deathCount,
                healthCount = this.healthCount, 
                totalCount = this.totalCount
            };
        }
    
        public void Encode(CodedOutputStream writer)
        {
            if (this.soldierId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.soldierId);
            }
            if (this.totalCount != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.totalCount);
            }
            if (this.minorCount != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.minorCount);
            }
            if (this.seriousCount != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.seriousCount);
            }
            if (this.deathCount != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.deathCount);
            }
            if (this.healthCount != 0)
            {
                // healthCount uses tag 56 (field 7). Field 6 (tag 48) is not read here and falls
                // to SkipLastField on decode.
                writer.WriteTag(56);
                writer.WriteInt32(this.healthCount);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.soldierId = 0;
            this.totalCount = 0;
            this.minorCount = 0;
            this.seriousCount = 0;
            this.deathCount = 0;
            this.healthCount = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8: this.soldierId = reader.ReadInt32(); break;
                    case 16: this.totalCount = reader.ReadInt32(); break;
                    case 24: this.minorCount = reader.ReadInt32(); break;
                    case 32: this.seriousCount = reader.ReadInt32(); break;
                    case 40: this.deathCount = reader.ReadInt32(); break;
                    case 56: this.healthCount = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            this.soldierId = 0;
            this.totalCount = 0;
            this.minorCount = 0;
            this.seriousCount = 0;
            this.deathCount = 0;
            this.healthCount = 0;
        }
    }
}
