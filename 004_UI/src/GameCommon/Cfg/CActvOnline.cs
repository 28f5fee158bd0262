/*
 * Decodes a protobuf-encoded table of per-ID records, together with a set of integer-keyed index
 * maps and integer lists, into read-only collections, and serves them through one lazily built
 * static instance. The outer constructor walks the top-level message tag by tag. It hands each
 * record body to the CActvOnlineCfg constructor on the same CodedInputStream, so both classes
 * advance one shared read position. Scratch collections come from ListPool or fresh dictionaries
 * while decoding, and the properties are assigned only after the whole stream is read. Static
 * helpers (Instance, I, Count, ContainsKey) all go through Instance, so the first of them to run
 * triggers the load, and Reload swaps in a freshly built instance.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;
using Object = System.Object;


namespace GameCommon.Cfg
{
    /// <summary>
    /// Holds one decoded copy of the whole table; every collection property is set once in the
    /// constructor and has no setter afterwards, so new data arrives only by building a new
    /// instance through Instance or Reload.
    /// </summary>
    public sealed class CActvOnline : ConfigBase<CActvOnline, CActvOnlineCfg, Int32>, IConfig<CActvOnlineCfg, Int32>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// The single location passed to CreateInstance by both Instance and Reload; changing it
        /// redirects every load of this table.
        /// </summary>
        public const string AssetPath  = "Assets/Res/Config/ProtoGen/ActvOnline.bytes";
        public const string FileName   = "ActvOnline.bytes";

        /// <summary>
        /// Stays null until Instance is first read or Reload runs; Reload overwrites it, while
        /// references already taken from Instance keep the older object.
        /// </summary>
        private static CActvOnline sInstance = null;

        /// <summary>
        /// Taken from field 1 of the stream and used only as a capacity hint for Configs; it is not
        /// checked against the number of entries actually read, and the static Count reports
        /// Configs.Count instead.
        /// </summary>
        public Int32 CfgCount
        {
            get;
        }

        /// <summary>
        /// Filled from the map in field 2; keys come from each map entry's own key field, not from
        /// the record's ID property, so the two agree only if the data writes them the same. A
        /// value can be null when an entry carries no value message.
        /// </summary>
        public IReadOnlyDictionary<Int32, CActvOnlineCfg> Configs
        {
            get;
        }

        /// <summary>
        /// Maps from field 3 onward share one layout: an int key pointing to a
        /// CListInt32InnerMessage, which is null for an entry whose value message is absent.
        /// </summary>
        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> TimeCycleIndexIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> ActivityTypeIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> UnionActivityTypeTimeCycleIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> SeaAreaActivityTypeTimeCycleIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> FunctionIdInderActivityIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> TaskID2ActivityIds
        {
            get;
        }

        /// <summary>
        /// The plain int lists (fields 9, 10, 12, 16, 17 and 18) are read as packed blocks and keep
        /// the order in which values appear in the stream, duplicates included.
        /// </summary>
        public IReadOnlyList<Int32> PreviewActivityIds
        {
            get;
        }

        public IReadOnlyList<Int32> PlayerActivityIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> SingleServerActivityTypeTimeCycleIds
        {
            get;
        }

        public IReadOnlyList<Int32> ActivityShopIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> CrossServerActivityTypeTimeCycleIds
        {
            get;
        }

        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> PlayerLevel2ActivityIds
        {
            get;
        }

        /// <summary>
        /// Built from repeated field 15, one element per occurrence in stream order; an occurrence
        /// whose body cannot be opened adds null.
        /// </summary>
        public IReadOnlyList<CPay2ActivityIds> PlayerPay2ActivityIds
        {
            get;
        }

        public IReadOnlyList<Int32> MarqueeRuntipsActivityIds
        {
            get;
        }

        public IReadOnlyList<Int32> ServerFunctionUnlockIds
        {
            get;
        }

        public IReadOnlyList<Int32> ActvRechargePoints
        {
            get;
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0 and switches on the full tag value, which is field
        /// number times 8 plus wire type. A field must therefore arrive with the expected wire
        /// type, or it falls to default and is skipped without error. Fields may come in any order,
        /// and repeated or map fields may be interleaved with other fields.
        /// </summary>
        public CActvOnline(CodedInputStream reader)
        {
            this.CfgCount = 0;
            Dictionary<Int32, CActvOnlineCfg> tmp_Configs = new Dictionary<Int32, CActvOnlineCfg>();
            Dictionary<Int32, CListInt32InnerMessage> tmp_TimeCycleIndexIds = new Dictionary<Int32, CListInt32InnerMessage>();
            Dictionary<Int32, CListInt32InnerMessage> tmp_ActivityTypeIds = new Dictionary<Int32, CListInt32InnerMessage>();
            Dictionary<Int32, CListInt32InnerMessage> tmp_UnionActivityTypeTimeCycleIds = new Dictionary<Int32, CListInt32InnerMessage>();
            Dictionary<Int32, CListInt32InnerMessage> tmp_SeaAreaActivityTypeTimeCycleIds = new Dictionary<Int32, CListInt32InnerMessage>();
            Dictionary<Int32, CListInt32InnerMessage> tmp_FunctionIdInderActivityIds = new Dictionary<Int32, CListInt32InnerMessage>();
            Dictionary<Int32, CListInt32InnerMessage> tmp_TaskID2ActivityIds = new Dictionary<Int32, CListInt32InnerMessage>();
            // The using declarations tie each pooled list to this constructor, so the lists are
            // released when it exits; that is why the properties are given ToArray results and
            // never the pooled lists themselves.
            using var scope_PreviewActivityIds = ListPool<Int32>.Get(out var tmp_PreviewActivityIds);
            using var scope_PlayerActivityIds = ListPool<Int32>.Get(out var tmp_PlayerActivityIds);
            Dictionary<Int32, CListInt32InnerMessage> tmp_SingleServerActivityTypeTimeCycleIds = new Dictionary<Int32, CListInt32InnerMessage>();
            using var scope_ActivityShopIds = ListPool<Int32>.Get(out var tmp_ActivityShopIds);
            Dictionary<Int32, CListInt32InnerMessage> tmp_CrossServerActivityTypeTimeCycleIds = new Dictionary<Int32, CListInt32InnerMessage>();
            Dictionary<Int32, CListInt32InnerMessage> tmp_PlayerLevel2ActivityIds = new Dictionary<Int32, CListInt32InnerMessage>();
            using var scope_PlayerPay2ActivityIds = ListPool<CPay2ActivityIds>.Get(out var tmp_PlayerPay2ActivityIds);
            using var scope_MarqueeRuntipsActivityIds = ListPool<Int32>.Get(out var tmp_MarqueeRuntipsActivityIds);
            using var scope_ServerFunctionUnlockIds = ListPool<Int32>.Get(out var tmp_ServerFunctionUnlockIds);
            using var scope_ActvRechargePoints = ListPool<Int32>.Get(out var tmp_ActvRechargePoints);
            uint tag;
            // Zero marks the end of the readable input for this message, so an empty stream leaves
            // every collection empty and CfgCount at 0.
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    // Tag 8 is field 1 with wire type 0 (1 * 8 + 0), a varint holding the expected
                    // record count.
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Reallocating only while the dictionary is still empty keeps entries that
                        // were already decoded if the count arrives after them; a count of zero or
                        // a negative count leaves the default dictionary in place.
                        if (CfgCount > 0 && tmp_Configs.Count == 0)
                        {
                            tmp_Configs = new Dictionary<Int32, CActvOnlineCfg>(CfgCount);
                        }

                        break;
                    }
                    // Tag 18 is field 2, length-delimited (2 * 8 + 2). Each occurrence is one map
                    // entry message whose key is entry tag 8 and whose value is entry tag 18.
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Defaults for an entry missing its key or value: the key becomes 0
                            // and the value null, and the entry is still added.
                            Int32 k = 0;
                            CActvOnlineCfg v = null;
                            uint entryTag;
                            // This inner loop relies on ReadTag returning 0 at the end of the
                            // entry's bounds, so it stops at the entry boundary and not at the end
                            // of the file.
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        // The record constructor consumes the record's fields from
                                        // this same reader, and ReadMessageEnd then closes the
                                        // value's bounds before the entry loop looks for more
                                        // tags.
                                        v = new CActvOnlineCfg(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    // Unknown fields inside a map entry are skipped, so extra
                                    // entry fields in newer data do not break decoding.
                                    reader.SkipLastField();
                                }
                            }

                            // Dictionary.Add throws on a key already present, so a duplicate key,
                            // including two entries that both fall back to key 0, aborts the whole
                            // constructor and no instance is produced.
                            tmp_Configs.Add(k, v);
                            // Closes the entry's bounds so the outer loop carries on with the next
                            // top-level tag.
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 26 is field 3 (3 * 8 + 2); it is decoded exactly like field 2 but with
                    // CListInt32InnerMessage values, and the same null-value and duplicate-key
                    // rules apply.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            // A duplicate key here throws as well, ending the load.
                            tmp_TimeCycleIndexIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 34 is field 4 (4 * 8 + 2), with the same map-entry layout.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_ActivityTypeIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 42 is field 5 (5 * 8 + 2), with the same map-entry layout.
                    case 42:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_UnionActivityTypeTimeCycleIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 50 is field 6 (6 * 8 + 2), with the same map-entry layout.
                    case 50:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_SeaAreaActivityTypeTimeCycleIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 58 is field 7 (7 * 8 + 2), with the same map-entry layout.
                    case 58:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_FunctionIdInderActivityIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 66 is field 8 (8 * 8 + 2), with the same map-entry layout.
                    case 66:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_TaskID2ActivityIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 74 is field 9, length-delimited (9 * 8 + 2), holding a packed run of
                    // varints. If the same field arrived unpacked as tag 72 (9 * 8 + 0), it would
                    // reach default and be skipped, and its values would be dropped silently.
                    case 74:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                // Each pass reads one varint until ReachedLimit reports the end of
                                // the packed block. A block of three values 5, 7, 9 adds them in
                                // that order, and an empty block adds nothing.
                                Int32 v = reader.ReadInt32();
                                tmp_PreviewActivityIds.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 82 is field 10 (10 * 8 + 2), a packed int list read the same way as
                    // field 9.
                    case 82:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_PlayerActivityIds.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 90 is field 11 (11 * 8 + 2), with the same map-entry layout as fields 3
                    // to 8.
                    case 90:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_SingleServerActivityTypeTimeCycleIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 98 is field 12 (12 * 8 + 2), a packed int list.
                    case 98:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_ActivityShopIds.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 106 is field 13 (13 * 8 + 2), with the same map-entry layout.
                    case 106:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_CrossServerActivityTypeTimeCycleIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 114 is field 14 (14 * 8 + 2), with the same map-entry layout.
                    case 114:
                    {
                        if (reader.ReadMessageStart())
                        {
                            Int32 k = 0;
                            CListInt32InnerMessage v = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 18)
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        v = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd();
                                    }
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            tmp_PlayerLevel2ActivityIds.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 122 is field 15 (15 * 8 + 2). It is a repeated message and is not
                    // packed, so each occurrence of the tag carries exactly one CPay2ActivityIds
                    // body.
                    case 122:
                    {
                        CPay2ActivityIds v = null;
                        if (reader.ReadMessageStart())
                        {
                            v = new CPay2ActivityIds(reader);
                            reader.ReadMessageEnd();
                        }

                        // The append runs even when the body was not opened, so the list can hold
                        // null elements, and consumers must allow for them.
                        tmp_PlayerPay2ActivityIds.Add(v);
                        break;
                    }
                    // Tag 130 is field 16 (16 * 8 + 2); from field 16 upward the tag takes two
                    // bytes on the wire, but ReadTag returns the combined value, so the switch
                    // still matches 130.
                    case 130:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_MarqueeRuntipsActivityIds.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 138 is field 17 (17 * 8 + 2), a packed int list.
                    case 138:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_ServerFunctionUnlockIds.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Tag 146 is field 18 (18 * 8 + 2), a packed int list.
                    case 146:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_ActvRechargePoints.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    default:
                        // Any tag not listed is skipped whole, which lets data with added fields
                        // still load into this class.
                        reader.SkipLastField();
                        break;
                }
            }

            // Properties are assigned only after the loop, so a constructor that throws part way
            // through never exposes a half-filled object. Dictionaries are handed over as they
            // are, because they were created here and not taken from a pool.
            this.Configs = tmp_Configs;
            this.TimeCycleIndexIds = tmp_TimeCycleIndexIds;
            this.ActivityTypeIds = tmp_ActivityTypeIds;
            this.UnionActivityTypeTimeCycleIds = tmp_UnionActivityTypeTimeCycleIds;
            this.SeaAreaActivityTypeTimeCycleIds = tmp_SeaAreaActivityTypeTimeCycleIds;
            this.FunctionIdInderActivityIds = tmp_FunctionIdInderActivityIds;
            this.TaskID2ActivityIds = tmp_TaskID2ActivityIds;
            // ToArray is taken before the using scopes end, so the stored arrays keep their values
            // once the pooled lists are released.
            this.PreviewActivityIds = tmp_PreviewActivityIds.ToArray();
            this.PlayerActivityIds = tmp_PlayerActivityIds.ToArray();
            this.SingleServerActivityTypeTimeCycleIds = tmp_SingleServerActivityTypeTimeCycleIds;
            this.ActivityShopIds = tmp_ActivityShopIds.ToArray();
            this.CrossServerActivityTypeTimeCycleIds = tmp_CrossServerActivityTypeTimeCycleIds;
            this.PlayerLevel2ActivityIds = tmp_PlayerLevel2ActivityIds;
            this.PlayerPay2ActivityIds = tmp_PlayerPay2ActivityIds.ToArray();
            this.MarqueeRuntipsActivityIds = tmp_MarqueeRuntipsActivityIds.ToArray();
            this.ServerFunctionUnlockIds = tmp_ServerFunctionUnlockIds.ToArray();
            this.ActvRechargePoints = tmp_ActvRechargePoints.ToArray();
        }

        /// <summary>
        /// 单列对象
        /// </summary>
        public static CActvOnline Instance
        {
           get
           {
               // The first read builds the instance through CreateInstance with AssetPath and
               // caches it. If that call returns null, nothing is cached and the next read tries
               // again.
               return sInstance ?? ( sInstance = CreateInstance(AssetPath));
           }
        }
        /// <summary>
        /// 按Key取数据
        /// </summary>
        /// <param name="typeID">类型ID</param>
        /// <returns>获取对应的数据,没有返回 null</returns>
        public static CActvOnlineCfg I(Int32 typeID)
        {
            // Returns null for an ID with no entry, or for an entry whose value was missing in the
            // data, so callers cannot use null alone to tell those two cases apart.
            if (Instance.Configs.TryGetValue(typeID, out CActvOnlineCfg value))
                return value;

            return null;
        }

        /// <summary>
        /// 获取数据数量
        /// </summary>
        public static int Count => Instance.Configs.Count;


        /// <summary>
        /// 是否包含该ID
        /// </summary>
        /// <param name="typeID">类型ID</param>
        public static bool ContainsKey(Int32 typeID)
        {
            // Checks only for the key; it returns true even for a key whose stored record is null.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 重新加载
        /// </summary>
        public static void Reload()
        {
            // Builds a new instance without checking the old one and replaces it only after
            // CreateInstance returns; if that call throws, sInstance keeps its previous value.
            sInstance = ConfigBase<CActvOnline, CActvOnlineCfg, Int32>.CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// Holds one decoded record. Scalars come straight from the stream, lists are frozen into
    /// arrays, and the three text properties are resolved on first read from a key built from ID.
    /// </summary>
    public sealed class CActvOnlineCfg : ICfgProtoBase
    {
        /// <summary>
        /// The lookup key is formed from ID, so ID 1001 gives "TXT_ActvOnline_ActvName_1001". That
        /// key goes to CfgHelper.CheckAndConvertCfgTxtToEmpty, and the result is cached in
        /// mActvName by ??=. A null result is not cached, so the lookup runs again on the next
        /// read.
        /// </summary>
        public string ActvName => mActvName ??=
            CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvOnline_ActvName_{ID}"));

        /// <summary>
        /// Same scheme as ActvName with the ActvDesc key segment and its own cache field.
        /// </summary>
        public string ActvDesc => mActvDesc ??=
            CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvOnline_ActvDesc_{ID}"));

        /// <summary>
        /// Same scheme with the ActvAimDesc key segment. Because ID is fixed once the constructor
        /// finishes, each cached text stays valid for the life of the record.
        /// </summary>
        public string ActvAimDesc => mActvAimDesc ??=
            CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvOnline_ActvAimDesc_{ID}"));

        /// <summary>
        /// Lazy caches for the three text properties above; they stay null until each property is
        /// first read.
        /// </summary>
        private string mActvName;
        private string mActvDesc;
        private string mActvAimDesc;
        /// <summary>
        /// 配置ID
        /// </summary>
        public Int32 ID
        {
            // Decoded from field 1 (tag 8); it is separate from the map key that stores this
            // record in CActvOnline.Configs.
            get;
        }

        /// <summary>
        /// Decoded from field 4 (tag 32); fields 2 and 3 are not handled and are skipped if
        /// present.
        /// </summary>
        public Int32 ContentID
        {
            get;
        }

        /// <summary>
        /// 活动类型
        /// </summary>
        public Int32 ActvType
        {
            get;
        }

        /// <summary>
        /// 时间控制
        /// </summary>
        public Int32 TimeController
        {
            get;
        }

        /// <summary>
        /// 发放奖励的方式
        /// </summary>
        public Int32 TriggerType
        {
            get;
        }

        /// <summary>
        /// Packed int list from field 9 (tag 74), kept in stream order and empty when the field is
        /// absent.
        /// </summary>
        public IReadOnlyList<Int32> PlayerLv { get; }
        
        public Int32 RequireFunction
        {
            get;
        }

        public Int32 RechargeAmount
        {
            get;
        }

        /// <summary>
        /// Decoded from field 12 (tag 96); it stays 0 when the data omits it.
        /// </summary>
        public Int32 FinshTask
        {
            get;
        }

        [ClientOnly]
        public IReadOnlyList<Int32> ActvRule { get; }

        public Int32 GuideScroll
        {
            get;
        }

        [ClientOnly]
        public Int32 MainEntrance
        {
            get;
        }

        [ClientOnly]
        public bool DailyPopup
        {
            get;
        }

        public Int32 MailID
        {
            get;
        }

        /// <summary>
        /// Decoded from field 18 (tag 144) as a varint bool; any value the reader treats as nonzero
        /// gives true.
        /// </summary>
        public bool CrossServerRank
        {
            get;
        }

        public Int32 RankID
        {
            get;
        }

        /// <summary>
        /// Field 21 (tag 170); it is interned when read and stays an empty string when the field is
        /// absent.
        /// </summary>
        [ClientOnly]
        public string ActvIcon
        {
            get;
        }

        [ClientOnly]
        public string ActvImg
        {
            get;
        }

        /// <summary>
        /// Field 23 (tag 186) is repeated but not packed, so each occurrence adds one interned
        /// string in stream order.
        /// </summary>
        [ClientOnly]
        public IReadOnlyList<string> ActvPrefab { get; }
        
        public Int32 Hero
        {
            get;
        }

        /// <summary>
        /// Read as a 64-bit varint from field 25 (tag 200), unlike most numeric fields here, which
        /// are 32-bit.
        /// </summary>
        public Int64 PreviewTime
        {
            get;
        }

        [ClientOnly]
        public string PreviewBg
        {
            get;
        }

        /// <summary>
        /// 关闭按钮状态
        /// </summary>
        public bool CloseType
        {
            get;
        }

        [ClientOnly]
        public bool Calendar
        {
            get;
        }

        [ClientOnly]
        public string CalendarBg
        {
            get;
        }

        public Int32 ChainPackID
        {
            get;
        }

        public bool PackDailyRefresh
        {
            get;
        }

        /// <summary>
        /// 页签上显示的资源图标
        /// </summary>
        public IReadOnlyList<Int32> TopResource { get; }

        [ClientOnly]
        public Int32 Priority
        {
            get;
        }

        /// <summary>
        /// 只有在这些区服开放
        /// </summary>
        public IReadOnlyList<Int32> OpenServerList { get; }

        /// <summary>
        /// 在这些区服关闭
        /// </summary>
        public IReadOnlyList<Int32> CloseServerList { get; }

        /// <summary>
        /// 使用相同组ID的活动,同时只有一个进行中。服务器端取不为零的活动
        /// </summary>
        public Int32 GroupId
        {
            get;
        }

        /// <summary>
        /// 额外的商店数据,在活动中也可以显示
        /// </summary>
        public Int32 ShopID
        {
            get;
        }

        public Int32 MarqueeRuntipsID
        {
            get;
        }

        /// <summary>
        /// 升级额外奖励
        /// </summary>
        public Int32 Privilege
        {
            get;
        }

        /// <summary>
        /// Task2欢乐庆典活动每日奖励
        /// </summary>
        public Int32 DailyReward
        {
            get;
        }

        public IReadOnlyList<Int32> ItemRecycle { get; }

        [ClientOnly]
        public bool FullBg
        {
            get;
        }

        /// <summary>
        /// 在活动顶栏显示充值档位，关联充值表，并在充值预览进入后做筛选
        /// </summary>
        [ClientOnly]
        public bool ActvRechargePoints
        {
            // This per-record flag comes from field 45 (tag 360). It is unrelated to the int list
            // of the same name on CActvOnline, which comes from field 18 of the outer message.
            get;
        }

        /// <summary>
        /// 主面板特效 。不指定可以播放默认音效
        /// </summary>
        [ClientOnly]
        public string MainEffect
        {
            get;
        }

        /// <summary>
        /// 开服多少秒
        /// </summary>
        public Int64 OpenNeedServerTime
        {
            get;
        }

        /// <summary>
        /// 二级词条条件
        /// </summary>
        public IReadOnlyDictionary<Int32, Int32> AffixInfos
        {
            // Map from field 48; each entry adds one key/value pair, and a repeated key makes the
            // constructor throw.
            get;
        }

        /// <summary>
        /// Reads only the current record's fields: its tag loop ends when ReadTag returns 0 at the
        /// bounds the caller opened, and the caller then calls ReadMessageEnd. Calling it on a
        /// reader positioned anywhere else would consume fields that belong to the outer message.
        /// </summary>
        public CActvOnlineCfg(CodedInputStream reader)
        {
            // Defaults keep every string property non-null and every number at zero, matching what
            // protobuf implies for a field the data omits, so a record with no fields still yields
            // a usable object.
            this.ActvIcon = "";
            this.ActvImg = "";
            this.PreviewBg = "";
            this.CalendarBg = "";
            this.MainEffect = "";
            ID = 0;
            ContentID = 0;
            ActvType = 0;
            TimeController = 0;
            TriggerType = 0;
            // Pooled scratch lists live until the constructor returns, which is why the final step
            // copies them out with ToArray.
            using var scope_PlayerLv = ListPool<Int32>.Get(out var tmp_PlayerLv);
            RequireFunction = 0;
            RechargeAmount = 0;
            FinshTask = 0;
            using var scope_ActvRule = ListPool<Int32>.Get(out var tmp_ActvRule);
            GuideScroll = 0;
            MainEntrance = 0;
            DailyPopup = false;
            MailID = 0;
            CrossServerRank = false;
            RankID = 0;
            ActvIcon = "";
            ActvImg = "";
            using var scope_ActvPrefab = ListPool<string>.Get(out var tmp_ActvPrefab);
            this.Hero = 0;
            PreviewTime = 0L;
            PreviewBg = "";
            CloseType = false;
            Calendar = false;
            CalendarBg = "";
            ChainPackID = 0;
            PackDailyRefresh = false;
            using var scope_TopResource = ListPool<Int32>.Get(out var tmp_TopResource);
            Priority = 0;
            using var scope_OpenServerList = ListPool<Int32>.Get(out var tmp_OpenServerList);
            using var scope_CloseServerList = ListPool<Int32>.Get(out var tmp_CloseServerList);
            GroupId = 0;
            ShopID = 0;
            MarqueeRuntipsID = 0;
            Privilege = 0;
            DailyReward = 0;
            using var scope_ItemRecycle = ListPool<Int32>.Get(out var tmp_ItemRecycle);
            FullBg = false;
            ActvRechargePoints = false;
            MainEffect = "";
            OpenNeedServerTime = 0L;
            // A plain dictionary is used because it is stored directly in AffixInfos after
            // decoding.
            Dictionary<Int32, Int32> tmp_AffixInfos = new Dictionary<Int32, Int32>();
            uint tag;
            // Same dispatch rule as the outer constructor: the full tag value must match, so a
            // field sent with another wire type is skipped and its property keeps its default.
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    // Tag 8 is field 1, varint (1 * 8 + 0); a later occurrence of the same tag
                    // overwrites the earlier value.
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    // Tag 32 is field 4, varint (4 * 8 + 0).
                    case 32:
                    {
                        ContentID = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        ActvType = reader.ReadInt32();
                        break;
                    }
                    case 56:
                    {
                        TimeController = reader.ReadInt32();
                        break;
                    }
                    case 64:
                    {
                        TriggerType = reader.ReadInt32();
                        break;
                    }
                    // Tag 74 is field 9, a packed block (9 * 8 + 2); the same field sent unpacked
                    // as tag 72 would be skipped.
                    case 74:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_PlayerLv.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 80:
                    {
                        RequireFunction = reader.ReadInt32();
                        break;
                    }
                    case 88:
                    {
                        RechargeAmount = reader.ReadInt32();
                        break;
                    }
                    case 96:
                    {
                        FinshTask = reader.ReadInt32();
                        break;
                    }
                    // Tag 106 is field 13 (13 * 8 + 2), a packed int list.
                    case 106:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_ActvRule.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 112:
                    {
                        GuideScroll = reader.ReadInt32();
                        break;
                    }
                    case 120:
                    {
                        MainEntrance = reader.ReadInt32();
                        break;
                    }
                    // Tag 128 is field 16, varint (16 * 8 + 0), the first tag here that takes two
                    // bytes on the wire; ReadTag still yields 128.
                    case 128:
                    {
                        DailyPopup = reader.ReadBool();
                        break;
                    }
                    case 136:
                    {
                        MailID = reader.ReadInt32();
                        break;
                    }
                    case 144:
                    {
                        CrossServerRank = reader.ReadBool();
                        break;
                    }
                    case 160:
                    {
                        RankID = reader.ReadInt32();
                        break;
                    }
                    // Tag 170 is field 21, length-delimited (21 * 8 + 2). Interning makes equal
                    // strings across records share one instance.
                    case 170:
                    {
                        ActvIcon = string.Intern(reader.ReadString());
                        break;
                    }
                    case 178:
                    {
                        ActvImg = string.Intern(reader.ReadString());
                        break;
                    }
                    // Each tag-186 occurrence adds one string, so the list length equals how many
                    // times field 23 appears.
                    case 186:
                    {
                        var tmp = string.Intern(reader.ReadString());
                        tmp_ActvPrefab.Add(tmp);
                        break;
                    }
                    case 192:
                    {
                        this.Hero = reader.ReadInt32();
                        break;
                    }
                    case 200:
                    {
                        // ReadInt64 keeps the full 64-bit range, so a value larger than
                        // Int32.MaxValue is not truncated.
                        PreviewTime = reader.ReadInt64();
                        break;
                    }
                    case 210:
                    {
                        PreviewBg = string.Intern(reader.ReadString());
                        break;
                    }
                    case 224:
                    {
                        CloseType = reader.ReadBool();
                        break;
                    }
                    case 232:
                    {
                        Calendar = reader.ReadBool();
                        break;
                    }
                    case 242:
                    {
                        CalendarBg = string.Intern(reader.ReadString());
                        break;
                    }
                    case 248:
                    {
                        ChainPackID = reader.ReadInt32();
                        break;
                    }
                    case 256:
                    {
                        PackDailyRefresh = reader.ReadBool();
                        break;
                    }
                    // Tag 266 is field 33 (33 * 8 + 2), a packed int list.
                    case 266:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_TopResource.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 272:
                    {
                        Priority = reader.ReadInt32();
                        break;
                    }
                    // Tag 282 is field 35 and tag 290, handled next, is field 36; both are packed
                    // int lists.
                    case 282:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_OpenServerList.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 290:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_CloseServerList.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 296:
                    {
                        GroupId = reader.ReadInt32();
                        break;
                    }
                    case 304:
                    {
                        ShopID = reader.ReadInt32();
                        break;
                    }
                    case 312:
                    {
                        MarqueeRuntipsID = reader.ReadInt32();
                        break;
                    }
                    case 320:
                    {
                        Privilege = reader.ReadInt32();
                        break;
                    }
                    case 328:
                    {
                        DailyReward = reader.ReadInt32();
                        break;
                    }
                    // Tag 346 is field 43 (43 * 8 + 2), a packed int list; field 42 has no case
                    // and is skipped.
                    case 346:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // packed field
                            while (!reader.ReachedLimit)
                            {
                                Int32 v = reader.ReadInt32();
                                tmp_ItemRecycle.Add(v);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    case 352:
                    {
                        FullBg = reader.ReadBool();
                        break;
                    }
                    case 360:
                    {
                        ActvRechargePoints = reader.ReadBool();
                        break;
                    }
                    case 370:
                    {
                        MainEffect = string.Intern(reader.ReadString());
                        break;
                    }
                    // Tag 376 is field 47, a 64-bit varint.
                    case 376:
                    {
                        OpenNeedServerTime = reader.ReadInt64();
                        break;
                    }
                    // Tag 386 is field 48 (48 * 8 + 2), one map entry per occurrence. The key is
                    // entry tag 8, and the value is entry tag 16 (2 * 8 + 0), a varint rather than
                    // a nested message.
                    case 386:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A missing key or value stays 0, so an entry holding only value 5 is
                            // stored as 0 -> 5.
                            Int32 k = 0;
                            Int32 v = 0;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0u)
                            {
                                if (entryTag == 8)
                                {
                                    k = reader.ReadInt32();
                                }
                                else if (entryTag == 16)
                                {
                                    v = reader.ReadInt32();
                                }
                                else
                                {
                                    reader.SkipLastField();
                                }
                            }

                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same key, or two entries without a key, stop the record and with it
                            // the whole table load.
                            tmp_AffixInfos.Add(k, v);
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Unknown fields in a record are skipped, so added fields do not break
                    // decoding.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // Lists are frozen into arrays in one pass after every tag has been read, since packed
            // or repeated fields may appear more than once and all their values must be collected
            // first.
            this.PlayerLv = tmp_PlayerLv.ToArray();
            this.ActvRule = tmp_ActvRule.ToArray();
            this.ActvPrefab = tmp_ActvPrefab.ToArray();
            this.TopResource = tmp_TopResource.ToArray();
            this.OpenServerList = tmp_OpenServerList.ToArray();
            this.CloseServerList = tmp_CloseServerList.ToArray();
            this.ItemRecycle = tmp_ItemRecycle.ToArray();
            // The dictionary is stored directly; entries from several occurrences of field 48 all
            // land in it.
            this.AffixInfos = tmp_AffixInfos;
        }
    }
}
