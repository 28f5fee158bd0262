/*
 * Holds one chat share as a share type plus a set of optional payload objects, converts it to and
 * from the protobuf wire form, and builds its display text. Encode writes the type as field 1 and
 * each non-null payload as a nested message under fields 2 to 14 in order. Decode first clears
 * everything, then reads tags until the stream reports 0, building a fresh payload object for each
 * nested field it meets. Content and Title pick localized text by shareType, and only Entity (in
 * Content) and UnionHelp read a payload, so those shares need it set. Reset returns the instance
 * to the state Decode starts from.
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
    /// <summary>
    /// Implements IMessage, so a parent such as ChatUserDefineInfo can nest it under one of its own
    /// fields and call Encode and Decode on it.
    /// </summary>
    public sealed class ChatShareInfo : IMessage
    {
        /// <summary>
        /// Marked BsonIgnore so MongoDB's BSON mapping leaves this computed text out of stored
        /// documents; it is rebuilt from shareType, the payloads and the current language on every
        /// read.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Content
        {
            get
            {
                // Each case maps one share type to a localization key. Most give the same text as
                // Title, but Entity formats the shared entity's own Content into its key, and
                // Visit and HeroSticker use keys other than Title's.
                switch (shareType)
                {
                    // Reads entityInfo, so an Entity share needs its payload set before Content is
                    // read.
                    case ChatShareType.Entity: return LocalizationMgr.Format("Text_Map_Unit_Share_desc_1", entityInfo.Content);
                    case ChatShareType.UnionRecruit: return LocalizationMgr.Get("Text_Chat_share_union_simple");
                    case ChatShareType.Mail: return LocalizationMgr.Get("Text_Log_Share_Title");
                    // The union help text comes from the nested helpInfo rather than a fixed key,
                    // so it varies from share to share.
                    case ChatShareType.UnionHelp: return UIHelper.GetUnionHelpDesc(unionHelpInfo.helpInfo);
                    case ChatShareType.HeroEquip: return LocalizationMgr.Get("Text_Map_Unit_Share_HeroEquip_Title");
                    case ChatShareType.ShipEquip: return LocalizationMgr.Get("Text_Map_Unit_Share_ShipEquip_Title");
                    case ChatShareType.ItemInfo: return LocalizationMgr.Get("Text_Chat_Share_Title");
                    case ChatShareType.HeroInfo: return LocalizationMgr.Get("Text_Chat_Share_Title_hero");
                    case ChatShareType.ManufactureInfo: return LocalizationMgr.Get("Text_Chat_Share_Title_bp");
                    case ChatShareType.ActivityDonateInfo: return LocalizationMgr.Get("Text_Chat_Share_title_guild");
                    case ChatShareType.NewsInfo: return LocalizationMgr.Get("Text_NewsMain_Title");
                    case ChatShareType.HeroSecret: return LocalizationMgr.Get("Text_ChatShare_HeroSecret_Title");
                    case ChatShareType.Visit: return LocalizationMgr.Get("Text_Invite_visit_tip4");
                    case ChatShareType.HeroSticker: return LocalizationMgr.Get("Text_ShareStickerTips2");
                    // None and any type not listed give an empty string rather than null.
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Uses the same switch as Content and gives the heading for the share; each branch calls
        /// the localizer on every read, so nothing is cached here.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string Title
        {
            get
            {
                switch (shareType)
                {
                    // Unlike Content, the Entity heading is a fixed key and does not read
                    // entityInfo.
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
                    // Visit and HeroSticker are the cases whose heading key differs from their
                    // Content key.
                    case ChatShareType.Visit: return LocalizationMgr.Get("Text_Invite_visit_tip3");
                    case ChatShareType.HeroSticker: return LocalizationMgr.Get("Text_ShareStickerTips1");
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Selects which text Content and Title give. Encode writes every non-null payload whatever
        /// this value is, so one message can carry more than one payload.
        /// </summary>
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
        /// Writes the fields in ascending field order. Each tag is the field number shifted left
        /// three bits, with the wire type in the low bits: 8 is field 1 as a varint, and 18 is
        /// field 2 (2 &lt;&lt; 3 | 2) as a length-delimited nested message.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // A shareType of None is not written; Decode sets None before reading, so an omitted
            // field comes back as None.
            if (this.shareType != ChatShareType.None)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.shareType);
            }
            // A null payload writes nothing, so it decodes as null. A payload that is set but
            // empty still writes its tag and a nested message, so it decodes as a new empty
            // object.
            if(this.entityInfo != null)
            {
                writer.WriteTag(18);
                // Each nested payload is wrapped by WriteMessageStart and WriteMessageEnd around
                // its own Encode. Decode's ReadMessageStart and ReadMessageEnd pairs must line up
                // with these.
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
        /// Clears every field first, so an instance reused for another message keeps nothing from
        /// the last one, and any field absent from the stream stays None or null.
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
            // ReadTag returns 0 at the end of this message's data, which ends the loop.
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    // The cast keeps any int, including one with no named ChatShareType member.
                    // Content and Title then fall to their default case and give an empty string.
                    case 8: this.shareType = (ChatShareType)reader.ReadEnum(); break;
                    case 18:
                        {
                            // The payload object is created before ReadMessageStart, so it is set
                            // even when that call returns false and its Decode is skipped. If the
                            // tag repeats, the later message replaces the earlier object.
                            this.entityInfo = new ChatShareEntityInfo();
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
                    // Field 14 is the last one Encode writes. A new payload field needs matching
                    // branches here, in Encode and in Reset.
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
                    // Tags this class does not handle are skipped, so a stream carrying extra
                    // fields still decodes.
                    default: reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Leaves the same state Decode starts from: type None and every payload null.
        /// </summary>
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
}
