/*
 * Decodes a protobuf-encoded influence-cost table into a read-only dictionary of rows keyed by int
 * and a flat list of cost ids, and serves the result through a lazily built static instance. The
 * table constructor walks the top-level fields and passes each map entry's nested value to the row
 * constructor, which reads only until its nested message ends; the table keeps the row it gets
 * back. The static helpers I, Count and ContainsKey each go through Instance, so whichever runs
 * first triggers the load, and Reload swaps in a newly built table.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    public sealed class CKVKInfluenceCost : ConfigBase<CKVKInfluenceCost, CKVKInfluenceCostCfg, int>, IConfig<CKVKInfluenceCostCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKInfluenceCost.bytes";
        public const string FileName = "KVKInfluenceCost.bytes";
        public int CfgCount {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, CKVKInfluenceCostCfg> Configs {get;}
        public System.Collections.Generic.IReadOnlyList<int> AllCostIDs {get;}
        


        public CKVKInfluenceCost(CodedInputStream reader)
        {
            CfgCount = 0;
            // Starting with an empty dictionary means a stream with no entries still yields an
            // empty, non-null Configs.
            var _tempConfigsDict = new Dictionary<int, CKVKInfluenceCostCfg>();
            using (ListPool<int>.Get(out var _tempAllCostIDs))
            {
                uint tag;
                // Tags follow the protobuf rule field number × 8 + wire type, so 8 is field 1 as a
                // varint and 18 and 26 are fields 2 and 3 as length-delimited; reading stops when
                // ReadTag returns 0.
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Pre-sizes only when the count is positive and nothing has been added
                            // yet, so a count read after some entries keeps those entries; for
                            // example, a count of 40 read first gives a dictionary with capacity
                            // 40.
                            if (CfgCount > 0 && _tempConfigsDict.Count == 0)
                            {
                                _tempConfigsDict = new Dictionary<int, CKVKInfluenceCostCfg>(CfgCount);
                            }
                            break;
                        }
                        case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                            // Each entry starts with key 0 and a null row, so an entry that lacks
                            // either field is still stored with those defaults.
                            int _key = 0;
                            CKVKInfluenceCostCfg _value = null;
                            
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                    {
                                        _key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            _value = new CKVKInfluenceCostCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            
                            // Add throws if the key was already stored, so keys must be unique;
                            // the key comes from the entry, not from the row's ID field.
                            _tempConfigsDict.Add(_key, _value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 3 arrives packed, as one length-delimited block of varints
                                // that is read until the block's limit is reached.
                                while (!reader.ReachedLimit)
                                {
                                    int _repeatedElement = reader.ReadInt32();
                                    _tempAllCostIDs.Add(_repeatedElement);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
                
                Configs = _tempConfigsDict;
                // Taken from the pooled list inside the using block, before the block disposes it.
                AllCostIDs = _tempAllCostIDs.ToArray();
            }
        }

        private static CKVKInfluenceCost sInstance;

        /// <summary>
        /// Built from AssetPath on first access and reused until Reload replaces it.
        /// </summary>
        public static CKVKInfluenceCost Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Gives null for an id that is not in the table rather than throwing.
        /// </summary>
        public static CKVKInfluenceCostCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var val) ? val : null;
        }

        /// <summary>
        /// Counts the stored entries, which need not equal CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Code still holding the previous instance or its rows keeps seeing the old data.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CKVKInfluenceCostCfg :  ICfgProtoBase
    {
        public int ID {get;}
        public int TotalCost {get;}
        public int InfluencePerItem {get;}
        

        /// <summary>
        /// Every field defaults to 0 and is overwritten only if its varint tag (8, 16 or 24)
        /// appears; if a field repeats, the last value read is kept.
        /// </summary>
        public CKVKInfluenceCostCfg(CodedInputStream reader)
        {
            ID = default;
            TotalCost = default;
            InfluencePerItem = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        TotalCost = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        InfluencePerItem = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }
}
