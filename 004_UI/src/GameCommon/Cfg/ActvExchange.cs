/*
 * Parses a protobuf-encoded config table into read-only lookups that other code reaches through
 * static accessors. The CActvExchange constructor walks the top-level stream: an optional row
 * count, map entries from int key to a CActvExchangeCfg row, map entries from int key to a
 * CListInt32InnerMessage list, and one packed int list. Each row's bytes go to the
 * CActvExchangeCfg constructor, which reads its own fields. The loaded table sits in a static
 * field that Instance fills on first use and Reload overwrites, so I, Count and ContainsKey all
 * trigger the first load. Unrecognized fields at either level are skipped, not rejected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using pb = GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
	public sealed class CActvExchange : ConfigBase<CActvExchange, CActvExchangeCfg, int>, IConfig<CActvExchangeCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvExchange.bytes";
        public const string FileName = "ActvExchange.bytes";

        /// <summary>
        /// Holds the current table; null until Instance or Reload first builds it.
        /// </summary>
        private static CActvExchange sInstance = null;

        public       int                                            CfgCount           { get; }
        public       IReadOnlyDictionary<int, CActvExchangeCfg>      Configs            { get; }
        /// <summary>
        /// Second map read from the stream, keyed by int, each value an int list; it is filled only
        /// from field 3 and not derived from Configs.
        /// </summary>
        public       IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds    { get; }
        /// <summary>
        /// Flat int list read from field 4, exposed as an array so callers cannot add to it.
        /// </summary>
        public       IReadOnlyList<int>                             AllNeedItemIDs     { get; }

        /// <summary>
        /// Reads tags until ReadTag returns 0, which marks the end of the input or of the current
        /// length limit. Top-level tags follow the protobuf rule tag = field number * 8 + wire
        /// type, so 8 is field 1 as a varint and 18, 26, 34 are fields 2, 3, 4 as length-delimited
        /// data.
        /// </summary>
        public CActvExchange(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvExchangeCfg>          configs           = new Dictionary<int, CActvExchangeCfg>();
            Dictionary<int, CListInt32InnerMessage>    contentIndexIds   = new Dictionary<int, CListInt32InnerMessage>();
            using var allNeedItemIDsScope = GameCommon.Pool.ListPool<int>.Get(out var tmpAllNeedItemIDs);
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        CfgCount = reader.ReadInt32();
                        // Presizes the dictionary only if the count arrives before any entry; a
                        // count read after entries leaves the filled dictionary alone, and a count
                        // of zero or below keeps the default one.
                        if (CfgCount > 0 && configs.Count == 0) {
                            configs = new Dictionary<int, CActvExchangeCfg>(CfgCount);
                        }
                        break;
                    }
                    // Each map entry is a nested message with the key in field 1 (tag 8) and the
                    // value in field 2 (tag 18).
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            // An entry without field 1 is stored under key 0, and one without
                            // field 2 stores a null row.
                            int    configs_key   = 0;
                            CActvExchangeCfg configs_value = null;
                            while (reader.ReadTag() is var tag2 && tag2 != 0) {
                                switch (tag2) {
                                    case 8: {
                                        configs_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            // The row constructor consumes tags up to the nested
                                            // limit, so ReadMessageEnd runs only after the whole
                                            // row has been read.
                                            configs_value = new CActvExchangeCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same key stop the whole load instead of one
                            // replacing the other.
                            configs.Add(configs_key, configs_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26: {
                        if (reader.ReadMessageStart()) {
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
                            contentIndexIds.Add(contentIndexIds_key, contentIndexIds_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Field 4 holds packed int32 values: one length-delimited block read value by
                    // value until the block's limit is reached.
                    case 34: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt32();
                                tmpAllNeedItemIDs.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // SkipLastField steps over a field of any wire type, so newer data with extra
                    // fields still loads.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs        = configs;
            ContentIndexIds = contentIndexIds;
            // The pooled list's scope is disposed when the constructor exits, so its contents are
            // copied into an array first.
            AllNeedItemIDs = tmpAllNeedItemIDs.ToArray();
        }

        /// <summary>
        /// Built lazily on first access and reused afterwards; only Reload replaces it.
        /// </summary>
        public static CActvExchange Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// Returns null for an unknown id instead of throwing, so callers must check the result.
        /// </summary>
        public static CActvExchangeCfg I(int typeID) {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }

        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Swaps in a freshly built table; row objects callers already hold keep their old values,
        /// since only the static reference changes.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// One row of the table, read field by field; any field missing from the stream keeps the
    /// default set at the top of the constructor (0, false or an empty list).
    /// </summary>
    public sealed class CActvExchangeCfg : ICfgProtoBase {
        public int                    ID                 { get; }
        public int                    ContentID          { get; }
        public int                    ItemType           { get; }
        public int                    ChangeItem         { get; }
        public int                    ChangeItemNum      { get; }
        public int                    NeedItem           { get; }
        public int                    NeedItemNum        { get; }
        public int                    Limit              { get; }
        [ClientOnly]
        public int                    Sort               { get; }
        public bool                   SpecialOffers      { get; }
        public int                    RefreshType        { get; }
        public IReadOnlyList<int>     DiscountCoupon     { get; }

        public CActvExchangeCfg(CodedInputStream reader)
        {
            ID            = 0;
            ContentID     = 0;
            ItemType      = 0;
            ChangeItem    = 0;
            ChangeItemNum = 0;
            NeedItem      = 0;
            NeedItemNum   = 0;
            Limit         = 0;
            Sort          = 0;
            SpecialOffers = false;
            RefreshType   = 0;
            // Packed values collect in a pooled list and become an array at the end, so
            // DiscountCoupon is empty, not null, when field 13 is absent.
            using var discountCouponScope = GameCommon.Pool.ListPool<int>.Get(out var tmpDiscountCoupon);
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16: {
                        ContentID = reader.ReadInt32();
                        break;
                    }
                    case 24: {
                        ItemType = reader.ReadInt32();
                        break;
                    }
                    case 32: {
                        ChangeItem = reader.ReadInt32();
                        break;
                    }
                    case 40: {
                        ChangeItemNum = reader.ReadInt32();
                        break;
                    }
                    case 48: {
                        NeedItem = reader.ReadInt32();
                        break;
                    }
                    case 56: {
                        NeedItemNum = reader.ReadInt32();
                        break;
                    }
                    case 64: {
                        Limit = reader.ReadInt32();
                        break;
                    }
                    case 72: {
                        Sort = reader.ReadInt32();
                        break;
                    }
                    case 80: {
                        SpecialOffers = reader.ReadBool();
                        break;
                    }
                    // Tag 96 is field 12 as a varint; field 11 is not read here, so if present it
                    // falls to SkipLastField.
                    case 96: {
                        RefreshType = reader.ReadInt32();
                        break;
                    }
                    // Tag 106 is field 13, packed: values are read until the block's limit, the
                    // same way the table's field 4 is.
                    case 106: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt32();
                                tmpDiscountCoupon.Add(value);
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
            DiscountCoupon = tmpDiscountCoupon.ToArray();
        }

        private string mLabel = null;

        /// <summary>
        /// Builds an interned key from the row id, for example ID 7 gives
        /// "TXT_ActvExchange_Label_7", passes it to CfgHelper and caches the result; a null result
        /// is not cached and is recomputed on the next read.
        /// </summary>
        public string Label => mLabel ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvExchange_Label_{ID}"));
    }
}
