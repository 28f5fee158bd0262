/*
 * Message describing a gift tied to a player: gift id, config id, end time, player id and name, a
 * received flag, a source config id and a string-to-string map of gift names. Encode writes the
 * scalars as protobuf fields 1 to 7 and each map entry as a nested field 8 block; Decode clears
 * everything and rebuilds it from tags in any order. GiftType is not part of the wire data and is
 * looked up from configuration on each read.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionPlayerGiftInfo : IMessage
    {
        /// <summary>
        /// Kept as one instance by the private setter; Decode and Reset clear it in place.
        /// </summary>
        public Dictionary<System.String, System.String> giftNames
        {
            get;
            private set;
        } = new Dictionary<System.String, System.String>();

        /// <summary>
        /// Recomputed from CUnionGiftCfg.I(giftCfgID) on every access and excluded from BSON
        /// storage; it is never encoded, so its value follows whatever giftCfgID holds at the time
        /// of reading.
        /// </summary>
        [BsonIgnore]
        public int GiftType => CUnionGiftCfg.I(giftCfgID).Type;

        public System.Int64 giftID { get; set; }

        public System.Int32 giftCfgID { get; set; }

        public System.Int64 endTime { get; set; }

        public System.Int64 playerID { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null; Encode treats null and empty alike and
        /// writes nothing for either.
        /// </summary>
        public string playerName { get; set; } = "";

        public bool received { get; set; }

        public System.Int32 sourceCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (giftID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(giftID);
            }
            if (giftCfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(giftCfgID);
            }
            if (endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(endTime);
            }
            if (playerID != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(playerID);
            }
            if (!string.IsNullOrEmpty(playerName))
            {
                writer.WriteTag(42);
                writer.WriteString(playerName);
            }
            if (received != false)
            {
                writer.WriteTag(48);
                writer.WriteBool(received);
            }
            if (sourceCfgID != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(sourceCfgID);
            }
            // Each map entry becomes its own tag 66 block (field 8, length-delimited) holding the
            // key as field 1 (tag 10) and the value as field 2 (tag 18), in dictionary enumeration
            // order.
            foreach (var r4 in giftNames)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                // Empty keys and values are left out of the entry; Decode starts both as empty, so
                // such an entry comes back as an empty key mapped to an empty value.
                if (r4.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(r4.Key);
                }
                if (r4.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(r4.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Defaults are restored first because zero, false and empty values are never written
            // and must read back as those defaults.
            giftID = 0L;
            giftCfgID = 0;
            endTime = 0L;
            playerID = 0L;
            playerName = "";
            received = false;
            sourceCfgID = 0;
            giftNames.Clear();
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8:
                        giftID = reader.ReadInt64();
                        break;
                    case 16:
                        giftCfgID = reader.ReadInt32();
                        break;
                    case 24:
                        endTime = reader.ReadInt64();
                        break;
                    case 32:
                        playerID = reader.ReadInt64();
                        break;
                    case 42:
                        playerName = reader.ReadString();
                        break;
                    case 48:
                        received = reader.ReadBool();
                        break;
                    case 56:
                        sourceCfgID = reader.ReadInt32();
                        break;
                    case 66:
                        // Key and value start empty so an entry missing either part still yields a
                        // pair; the inner loop ends when ReadTag returns 0 at the entry's end.
                        if (reader.ReadMessageStart())
                        {
                            // decode key
                            String temp_key_var = "";
                            // decode value
                            String temp_value_var = "";
                            uint temp_tag;
                            while (0u != (temp_tag = reader.ReadTag()))
                            {
                                switch (temp_tag)
                                {
                                    case 10:
                                        temp_key_var = reader.ReadString();
                                        break;
                                    case 18:
                                        temp_value_var = reader.ReadString();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if two entries carry the
                            // same key, including two entries that both omit the key.
                            giftNames.Add(temp_key_var, temp_value_var);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            giftID = 0L;
            giftCfgID = 0;
            endTime = 0L;
            playerID = 0L;
            playerName = "";
            received = false;
            sourceCfgID = 0;
            giftNames.Clear();
        }
    }
}
