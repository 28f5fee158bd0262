/*
 * Holds one marquee announcement as a protobuf-style message with a config id, optional detail
 * text sent in detailInfo, and a sea-area flag. Title and Content build display text from that
 * state on every read. Each prefers the text in detailInfo and falls back to the MarqueeTitle or
 * MarqueeContent of CMarqueeRuntips.I(cfgID), then localizes the result. When format arguments are
 * present, each argument is localized and substituted into the text. Decode fills the three fields
 * after Reset, and Encode writes them back in field order.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using GARBEZO.Localization;
using BsonIgnore = MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute;

namespace alteria {
    public sealed class ChatAnnounceMarqueeInfo : IMessage {
        /// <summary>
        /// BsonIgnore keeps this computed text out of MongoDB BSON storage; it is rebuilt on each
        /// read and never stored.
        /// </summary>
        [BsonIgnore]
        public string Title
        {
            get
            {
                string retStr = detailInfo?.title;
                // A missing or empty detail title falls back to the configured title, and to an
                // empty string when CMarqueeRuntips.I(cfgID) gives null.
                if (string.IsNullOrEmpty(retStr))
                {
                    retStr = GameCommon.Cfg.CMarqueeRuntips.I(cfgID)?.MarqueeTitle ?? string.Empty;
                }

                // A null detailInfo makes this lifted comparison false, so the argument path runs
                // only when detailInfo exists and holds at least one title argument.
                if (detailInfo?.titleArgs.Count > 0)
                {
                    try
                    {
                        var args = detailInfo.titleArgs;
                        var newArgs = new object[args.Count];
                        for (int i = 0; i < args.Count; i++)
                        {
                            // Each argument is localized on its own before substitution, and the
                            // results are handed to LocalizationMgr.Format in the same order.
                            newArgs[i] = LocalizationMgr.Get(args[i]);
                        }

                        retStr = LocalizationMgr.Format(retStr, newArgs);
                        // The formatted text is returned as is, without a further pass through
                        // LocalizationMgr.Get.
                        return retStr;
                    }
                    catch (System.Exception e)
                    {
                        // retStr is only reassigned after Format succeeds, so on an exception it
                        // still holds the unformatted template, which then goes through the plain
                        // Get below.
                        D.I?.Error($"Marquee Title: {cfgID}, {e}");
                    }
                }

                return LocalizationMgr.Get(retStr);
            }
        }

        [BsonIgnore]
        public string Content
        {
            // Same steps as Title, but using content, contentArgs and MarqueeContent, with errors
            // logged under a Content prefix.
            get
            {
                string retStr = detailInfo?.content;
                if (string.IsNullOrEmpty(retStr))
                {
                    retStr = GameCommon.Cfg.CMarqueeRuntips.I(cfgID)?.MarqueeContent ?? string.Empty;
                }

                if (detailInfo?.contentArgs.Count > 0)
                {
                    try
                    {
                        var args = detailInfo.contentArgs;
                        var newArgs = new object[args.Count];
                        for (int i = 0; i < args.Count; i++)
                        {
                            newArgs[i] = LocalizationMgr.Get(args[i]);
                        }

                        retStr = LocalizationMgr.Format(retStr, newArgs);
                        return retStr;
                    }
                    catch (System.Exception e)
                    {
                        D.I?.Error($"Marquee Content: {cfgID}, {e}");
                    }
                }

                return LocalizationMgr.Get(retStr);
            }
        }

        public int cfgID { get; set; }
        public MarqueeDetailInfo detailInfo { get; set; }
        public SeaAreaFlag seaArea { get; set; }

        /// <summary>
        /// Fields equal to their Reset values (0, null, None) are not written, so decoding the
        /// output restores the same values. Tags are the field number times eight plus the wire
        /// type: 8 is field 1 as a varint, 18 is field 2 length-delimited, and 24 is field 3 as a
        /// varint.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (cfgID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(cfgID);
            }
            if (detailInfo != null)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                detailInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (seaArea != SeaAreaFlag.None)
            {
                writer.WriteTag(24u);
                writer.WriteEnum((int)seaArea);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Reset runs first so that fields absent from the stream end at their defaults rather
            // than keeping values from an earlier decode.
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        cfgID = reader.ReadInt32();
                        break;
                    case 18:
                        // A new detailInfo is assigned whenever tag 18 arrives, even if
                        // ReadMessageStart returns false, in which case it keeps its fresh
                        // defaults.
                        detailInfo = new MarqueeDetailInfo();
                        if (reader.ReadMessageStart())
                        {
                            detailInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    default:
                        // Tags not listed here are skipped, and the loop moves on to the next
                        // field.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            cfgID = 0;
            detailInfo = null;
            seaArea = SeaAreaFlag.None;
        }
    }
}
