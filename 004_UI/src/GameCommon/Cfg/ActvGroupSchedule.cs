/*
 * Parses a protobuf-encoded schedule table into read-only lookups served from a lazily created
 * static instance. The outer constructor reads a count (field 1), row map entries (field 2) handed
 * to CActvGroupScheduleCfg, list map entries (field 3) holding CListInt32InnerMessage values, and
 * a packed int list (field 4). Each schedule row holds int ids and a type plus two 64-bit values.
 * The packed list is gathered in a pooled list and copied to an array before the constructor
 * returns. Static lookups load the table on first use, and Reload rebuilds it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using pb = GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
	public sealed class CActvGroupSchedule : ConfigBase<CActvGroupSchedule, CActvGroupScheduleCfg, int>, IConfig<CActvGroupScheduleCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvGroupSchedule.bytes";
        public const string FileName = "ActvGroupSchedule.bytes";

        private static CActvGroupSchedule sInstance = null;

        public       int                                           CfgCount       { get; }
        public       IReadOnlyDictionary<int, CActvGroupScheduleCfg> Configs        { get; }
        /// <summary>
        /// Filled only from field 3 entries in the stream; nothing here derives it from Configs.
        /// </summary>
        public       IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        /// <summary>
        /// Packed ints from field 4, exposed as an array; empty, never null, when the field is
        /// absent.
        /// </summary>
        public       IReadOnlyList<int>                            ActvIDS        { get; }

        /// <summary>
        /// Reads until ReadTag returns 0; tags 8, 18, 26 and 34 are fields 1 to 4.
        /// </summary>
        public CActvGroupSchedule(CodedInputStream reader)
        {
            CfgCount   = 0;
            Dictionary<int, CActvGroupScheduleCfg> configs     = new Dictionary<int, CActvGroupScheduleCfg>();
            Dictionary<int, CListInt32InnerMessage> contentIndexIds   = new Dictionary<int, CListInt32InnerMessage>();
            using var actvIDSScope = GameCommon.Pool.ListPool<int>.Get(out var tmpActvIDS);
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        CfgCount = reader.ReadInt32();
                        // Presizes only for a positive count read before any entry.
                        if (CfgCount > 0 && configs.Count == 0) {
                            configs = new Dictionary<int, CActvGroupScheduleCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            // A missing key becomes 0 and a missing row stays null.
                            int    configs_key   = 0;
                            CActvGroupScheduleCfg configs_value = null;
                            while (reader.ReadTag() is var tag2 && tag2 != 0) {
                                switch (tag2) {
                                    case 8: {
                                        configs_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            configs_value = new CActvGroupScheduleCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key makes Add throw, ending the load.
                            configs.Add(configs_key, configs_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26: {
                        if (reader.ReadMessageStart()) {
                            // Same entry layout: key in field 1, list message in field 2.
                            int    contentIndexIds_key   = 0;
                            CListInt32InnerMessage contentIndexIds_value = null;
                            while (reader.ReadTag() is var tag2 && tag2 != 0) {
                                switch (tag2) {
                                    case 8: {
                                        contentIndexIds_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            contentIndexIds_value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Duplicate keys throw here too.
                            contentIndexIds.Add(contentIndexIds_key, contentIndexIds_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 34: {
                        // Reads values until the packed block's limit, then closes the block.
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt32();
                                tmpActvIDS.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs        = configs;
            ContentIndexIds = contentIndexIds;
            // The pooled list's scope ends with the constructor, so its contents are copied out
            // first.
            ActvIDS        = tmpActvIDS.ToArray();
        }

        /// <summary>
        /// Lazily built on first access and reused until Reload.
        /// </summary>
        public static CActvGroupSchedule Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// Missing ids give null.
        /// </summary>
        public static CActvGroupScheduleCfg I(int typeID) {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }

        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the table; rows already fetched keep their old values.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// One schedule row; fields missing from the stream stay 0.
    /// </summary>
    public sealed class CActvGroupScheduleCfg : ICfgProtoBase {
        public int  ID           { get; }
        public int  MainActvID   { get; }
        public int  ActvID       { get; }
        public long StartTime    { get; }
        public int  DurationType { get; }
        public long DurationTime { get; }

        public CActvGroupScheduleCfg(CodedInputStream reader)
        {
            ID           = 0;
            MainActvID   = 0;
            ActvID       = 0;
            StartTime    = 0L;
            DurationType = 0;
            DurationTime = 0L;
            // Tag 8 is field 1, and tag 24 is field 3; no field 2 is read, so a tag 16 would go to
            // SkipLastField.
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 24: {
                        MainActvID = reader.ReadInt32();
                        break;
                    }
                    case 32: {
                        ActvID = reader.ReadInt32();
                        break;
                    }
                    case 40: {
                        // Tags 40 and 56 read fields 5 and 7 as int64, so large values keep their
                        // full range.
                        StartTime = reader.ReadInt64();
                        break;
                    }
                    case 48: {
                        // Tag 48 is field 6 as a varint int32.
                        DurationType = reader.ReadInt32();
                        break;
                    }
                    case 56: {
                        DurationTime = reader.ReadInt64();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
