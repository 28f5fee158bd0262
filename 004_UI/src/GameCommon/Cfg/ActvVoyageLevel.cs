/*
 * Reads the ActvVoyageLevel table from a protobuf CodedInputStream into rows keyed by ID plus a
 * Group2Exp lookup, and serves it through a lazily loaded static instance. The constructor takes
 * field 1 as a row count, field 2 as map entries from ID to CActvVoyageLevelCfg, and field 3 as
 * map entries from an int key to a CDictInt32Int32InnerMessage. Each row reads its own three
 * varint fields. The static members go through Instance, which loads on first use, and Reload
 * replaces the cached table.
 */
using pb = global::GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CActvVoyageLevel : ConfigBase<CActvVoyageLevel, CActvVoyageLevelCfg, int>, IConfig<CActvVoyageLevelCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvVoyageLevel.bytes";
        public const string FileName = "ActvVoyageLevel.bytes";

        /// <summary>
        /// Cache for Instance. It is null before the first access and replaced by Reload.
        /// </summary>
        private static CActvVoyageLevel sInstance;

        /// <summary>
        /// Count from field 1, or 0 if absent. It is used only to presize Configs.
        /// </summary>
        public int CfgCount
        {
            get;
        } = 0;
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvVoyageLevelCfg> Configs
        {
            get;
        }
        /// <summary>
        /// Filled from field 3 (tag 26) entries, each an int key with a CDictInt32Int32InnerMessage
        /// value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> Group2Exp
        {
            get;
        }

        /// <summary>
        /// Tags 8, 18 and 26 are fields 1 to 3 under protobuf's (field &lt;&lt; 3) | wire-type
        /// rule. The loop ends when ReadTag returns 0, and unknown tags are skipped.
        /// </summary>
        public CActvVoyageLevel(pb::CodedInputStream reader)
        {
            var Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageLevelCfg>();
            var Group2Exp = new System.Collections.Generic.Dictionary<int, CDictInt32Int32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizing happens only while Configs is empty, so rows already read are
                        // never dropped. For example, a CfgCount of 30 read first gives capacity
                        // for 30 rows.
                        if (CfgCount > 0 && Configs.Count == 0)
                            Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageLevelCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Entry field 1 is the key and field 2 is the nested value. Absent
                            // fields leave key 0 or value null, which are still added.
                            int temp_key = 0;
                            CActvVoyageLevelCfg temp_val = null;
                            uint entry_tag;
                            while ((entry_tag = reader.ReadTag()) != 0)
                            {
                                switch (entry_tag)
                                {
                                    case 8:
                                        temp_key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            temp_val = new CActvVoyageLevelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated level ID makes Add throw ArgumentException, which ends
                            // the load.
                            Configs.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Same framing as field 2, with a CDictInt32Int32InnerMessage as the value.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int temp_key = 0;
                            CDictInt32Int32InnerMessage temp_val = null;
                            uint entry_tag;
                            while ((entry_tag = reader.ReadTag()) != 0)
                            {
                                switch (entry_tag)
                                {
                                    case 8:
                                        temp_key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            temp_val = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            Group2Exp.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The properties are assigned only after the full stream has been read.
            this.Configs = Configs;
            this.Group2Exp = Group2Exp;
        }

        public static CActvVoyageLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns the level row for typeID, or null if absent or stored without a value.
        /// </summary>
        public static CActvVoyageLevelCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Parses the asset again and swaps the cache. Existing references keep the old table.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CActvVoyageLevelCfg : ICfgProtoBase
    {
        public int ID
        {
            get;
        } = 0;
        public int ExpGroup
        {
            get;
        } = 0;
        public int Exp
        {
            get;
        } = 0;

        /// <summary>
        /// Reads three varints: field 1 (tag 8), field 2 (tag 16) and field 3 (tag 24). Other tags
        /// are skipped, and missing fields stay 0.
        /// </summary>
        public CActvVoyageLevelCfg(pb::CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ExpGroup = reader.ReadInt32();
                        break;
                    case 24:
                        Exp = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
