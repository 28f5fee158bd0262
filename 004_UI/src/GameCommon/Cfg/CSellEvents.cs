/*
 * Loads the sell-event table from protobuf data into a read-only dictionary keyed by integer ID
 * and serves it through a lazily created shared instance. CSellEvent's constructor reads the
 * top-level count and map entries, passing each entry's nested bytes to CSellEventCfg's
 * constructor on the same stream. That constructor gathers seven integer lists into pooled lists
 * as it reads, along with a float and a string. It copies each list into an array before the
 * pooled handles are disposed at the end of the constructor. All static lookups go through
 * Instance, so the first of them loads the file from AssetPath.
 */
#pragma warning disable
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;


using GameCommon.Pool;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 出售事件表
    /// </summary>
    public sealed class CSellEvent : ConfigBase<CSellEvent, CSellEventCfg, int>, IConfig<CSellEventCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/SellEvent.bytes";
        public const string FileName = "SellEvent.bytes";
        
        /// <summary>
        /// Count written in the data; it only presizes the dictionary and is not checked against
        /// the entries read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CSellEventCfg> Configs { get; }

        public CSellEvent(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CSellEventCfg> tempconfigs = new Dictionary<int, CSellEventCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Capacity comes from the count only while no entry has been added; a
                        // count of 25 read first gives a 25-slot dictionary, and a count read
                        // after entries leaves them in place.
                        if (CfgCount > 0 && tempconfigs.Count == 0)
                        {
                            tempconfigs = new Dictionary<int, CSellEventCfg>(CfgCount);
                        }

                        break;

                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Map entry layout: field 1 (tag 8) is the ID and field 2 (tag 18) the
                            // row message; a missing ID stays 0 and a missing row is stored as
                            // null.
                            int key = 0;
                            CSellEventCfg value = null;
                            uint tagMap;
                            while ((tagMap = reader.ReadTag()) != 0)
                            {
                                switch (tagMap)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CSellEventCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a duplicate key, so two entries with one ID abort the
                            // load.
                            tempconfigs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = tempconfigs;
        }

        /// <summary>
        /// Built once by CreateInstance from AssetPath on first access and reused by I, Count and
        /// ContainsKey until Reload replaces it.
        /// </summary>
        public static CSellEvent Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Yields null for an ID with no row.
        /// </summary>
        public static CSellEventCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Callers holding the old instance or its rows keep the old data; only later reads through
        /// Instance see the new load.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);

        private static CSellEvent sInstance;
    }

    /// <summary>
    /// 出售事件表
    /// </summary>
    public sealed class CSellEventCfg : ICfgProtoBase
    {
        public int ID { get; }

        public IReadOnlyList<int> PlayerLevel { get; }

        public IReadOnlyList<int> ItemNum { get; }

        public IReadOnlyList<int> ItemQuality { get; }

        public IReadOnlyList<int> ItemTier { get; }

        /// <summary>
        /// 出售回购价值获得价值
        /// </summary>
        public float PriceValue { get; }

        public IReadOnlyList<int> ItemType { get; }

        [ClientOnly]
        public string DKModel { get; }

        public IReadOnlyList<int> BeforeSellDialogue { get; }

        public IReadOnlyList<int> AfterSellDialogue { get; }

        public CSellEventCfg(CodedInputStream reader)
        {
            DKModel = "";
            ID = default;
            // Each list property gets a pooled list that lives only for this constructor; the
            // using declarations dispose the handles when it returns, after the ToArray copies at
            // its end.
            using var playerLevelReference8 = ListPool<int>.Get(out var playerLevel);
            using var itemNumReference16 = ListPool<int>.Get(out var itemNum);
            using var itemQualityReference24 = ListPool<int>.Get(out var itemQuality);
            using var itemTierReference32 = ListPool<int>.Get(out var itemTier);
            PriceValue = default;
            using var itemTypeReference56 = ListPool<int>.Get(out var itemType);
            DKModel = "";
            using var beforeSellDialogueReference72 = ListPool<int>.Get(out var beforeSellDialogue);
            using var afterSellDialogueReference80 = ListPool<int>.Get(out var afterSellDialogue);
            uint tag;
            // Tags use (field number << 3) | wire type: 8 is field 1 varint, 18 to 42, 58, 74 and
            // 82 are length-delimited fields 2 to 5, 7, 9 and 10, 53 is field 6 as fixed 32-bit,
            // and 66 is field 8 as a string.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Packed list: int32 values are read one after another until the
                            // stream reaches the limit set for this field's bytes; if the same
                            // field appears again, its values are appended to the same list.
                            while (!reader.ReachedLimit)
                            {
                                int tempPlayerLevel = reader.ReadInt32();
                                playerLevel.Add(tempPlayerLevel);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tempItemNum = reader.ReadInt32();
                                itemNum.Add(tempItemNum);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tempItemQuality = reader.ReadInt32();
                                itemQuality.Add(tempItemQuality);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tempItemTier = reader.ReadInt32();
                                itemTier.Add(tempItemTier);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Wire type 5, fixed 32 bits, matches ReadFloat; the value stays 0 when the
                    // field is absent.
                    case 53:
                        PriceValue = reader.ReadFloat();
                        break;
                    case 58:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tempItemType = reader.ReadInt32();
                                itemType.Add(tempItemType);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 66:
                        // Interning makes rows with the same model text share one string instance;
                        // an absent field leaves "".
                        DKModel = string.Intern(reader.ReadString());
                        break;
                    case 74:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tempBeforeSellDialogue = reader.ReadInt32();
                                beforeSellDialogue.Add(tempBeforeSellDialogue);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 82:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tempAfterSellDialogue = reader.ReadInt32();
                                afterSellDialogue.Add(tempAfterSellDialogue);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // ToArray copies the pooled contents, so the properties hold arrays of their own; a
            // field that never appeared yields an empty array, not null.
            PlayerLevel = playerLevel.ToArray();
            ItemNum = itemNum.ToArray();
            ItemQuality = itemQuality.ToArray();
            ItemTier = itemTier.ToArray();
            ItemType = itemType.ToArray();
            BeforeSellDialogue = beforeSellDialogue.ToArray();
            AfterSellDialogue = afterSellDialogue.ToArray();
        }
    }
}
