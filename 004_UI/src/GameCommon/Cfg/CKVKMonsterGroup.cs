/*
 * Decodes a protobuf-encoded monster-group table into a read-only dictionary of rows keyed by int
 * and exposes it through a lazily built static instance. The table constructor reads field-2 map
 * entries and passes each nested value to CKVKMonsterGroupCfg. That constructor fills scalar
 * fields, a packed list of levels and two int-to-int maps from the same stream. It borrows a
 * pooled list for the levels and turns it into an array before its using block ends. Static
 * lookups through I, Count and ContainsKey load the table on first use, and Reload rebuilds it
 * from the asset.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    public sealed class CKVKMonsterGroup : ConfigBase<CKVKMonsterGroup, CKVKMonsterGroupCfg, int>, IConfig<CKVKMonsterGroupCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKMonsterGroup.bytes";
        public const string FileName = "KVKMonsterGroup.bytes";
        public int CfgCount {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, CKVKMonsterGroupCfg> Configs {get;}
        


        /// <summary>
        /// Everything is read from the one stream passed in; the constructor consumes it until
        /// ReadTag returns 0.
        /// </summary>
        public CKVKMonsterGroup(CodedInputStream reader)
        {
            CfgCount = 0;
            var _tempConfigsDict = new Dictionary<int, CKVKMonsterGroupCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Only a positive count read before the first row replaces Configs with a
                        // pre-sized dictionary; for example, a count of 30 gives capacity 30.
                        if (CfgCount > 0 && _tempConfigsDict.Count == 0)
                        {
                            _tempConfigsDict = new Dictionary<int, CKVKMonsterGroupCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            CKVKMonsterGroupCfg _value = null;
                            
                            // The entry loop ends when ReadTag returns 0 at the end of the entry;
                            // the key is field 1 and the row is field 2.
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
                                            _value = new CKVKMonsterGroupCfg(reader);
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
                            
                            // A repeated key makes Add throw; an entry without a row field maps
                            // its key to null.
                            _tempConfigsDict.Add(_key, _value);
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
        }

        private static CKVKMonsterGroup sInstance;

        /// <summary>
        /// Built on first access from AssetPath and cached in sInstance.
        /// </summary>
        public static CKVKMonsterGroup Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CKVKMonsterGroupCfg I(int typeID)
        {
            // Returns null instead of throwing when the id is absent.
            return Instance.Configs.TryGetValue(typeID, out var val) ? val : null;
        }

        /// <summary>
        /// Counts decoded rows, independent of CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static new void Reload()
        {
            // Earlier references keep the previous rows.
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One monster-group row; every collection property is built in the constructor and is
    /// read-only afterwards.
    /// </summary>
    public sealed class CKVKMonsterGroupCfg :  ICfgProtoBase
    {
        public int ID {get;}
        public int GroupID {get;}
        public int Type {get;}
        public System.Collections.Generic.IReadOnlyList<int> RefreshMonsterLevel {get;}
        public long PlunderTime {get;}
        public long MonsterTime {get;}
        public int Reward {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, int> MonsterNumDict {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, int> MonsterChallengeTimesDict {get;}
        

        public CKVKMonsterGroupCfg(CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            Type = default;
            // The pooled list only gathers RefreshMonsterLevel values and is used only within this
            // using block.
            using (ListPool<int>.Get(out var _tempRefreshMonsterLevel))
            {
                PlunderTime = default;
                MonsterTime = default;
                Reward = default;
                var _tempMonsterNumDict = new Dictionary<int, int>();
                var _tempMonsterChallengeTimesDict = new Dictionary<int, int>();
                uint tag;
                // Tags for the row: fields 1–3 and 7 are int32 varints (8, 16, 24, 56), fields 5
                // and 6 are int64 varints (40, 48), and fields 4, 8 and 9 are length-delimited
                // (34, 66, 74).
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
                            // GroupID is a separate field from both the map key and ID; nothing
                            // here links rows that share it.
                            GroupID = reader.ReadInt32();
                            break;
                        }
                        case 24:
                        {
                            Type = reader.ReadInt32();
                            break;
                        }
                        case 34:
                        {
                            // Field 4 is packed, so ints are read until the block's limit is
                            // reached; an empty block adds nothing.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int _repeatedElement = reader.ReadInt32();
                                    _tempRefreshMonsterLevel.Add(_repeatedElement);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        case 40:
                        {
                            // Read as a 64-bit varint, so values beyond the int range are kept.
                            PlunderTime = reader.ReadInt64();
                            break;
                        }
                        case 48:
                        {
                            MonsterTime = reader.ReadInt64();
                            break;
                        }
                        case 56:
                        {
                            // Reward is kept as a plain int, and nothing in this file resolves it.
                            Reward = reader.ReadInt32();
                            break;
                        }
                        case 66:
                        {
                            // Each field-8 occurrence is one map entry with the key in field 1 and
                            // the count in field 2; both default to 0 when absent.
                            if (reader.ReadMessageStart())
                            {
                                int _KEY = 0;
                                int _VALUE = 0;
                                
                                // The nested loop reuses tag and ends at 0 for this entry; the
                                // outer loop fetches a new tag before testing it.
                                while ((tag = reader.ReadTag()) != 0)
                                {
                                    switch (tag)
                                    {
                                        case 8:
                                        {
                                            _KEY = reader.ReadInt32();
                                            break;
                                        }
                                        case 16:
                                        {
                                            // If field 2 repeats within an entry, _VALUE keeps the
                                            // last count read.
                                            _VALUE = reader.ReadInt32();
                                            break;
                                        }
                                        default:
                                        {
                                            reader.SkipLastField();
                                            break;
                                        }
                                    }
                                }
                                
                                // Add throws if a key appears in two entries, so monster keys must
                                // be unique within a row.
                                _tempMonsterNumDict.Add(_KEY, _VALUE);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        case 74:
                        {
                            // Field 9 uses the same entry layout as field 8 and fills
                            // MonsterChallengeTimesDict.
                            if (reader.ReadMessageStart())
                            {
                                int _KEY = 0;
                                int _VALUE = 0;
                                
                                while ((tag = reader.ReadTag()) != 0)
                                {
                                    switch (tag)
                                    {
                                        case 8:
                                        {
                                            _KEY = reader.ReadInt32();
                                            break;
                                        }
                                        case 16:
                                        {
                                            _VALUE = reader.ReadInt32();
                                            break;
                                        }
                                        default:
                                        {
                                            reader.SkipLastField();
                                            break;
                                        }
                                    }
                                }
                                
                                _tempMonsterChallengeTimesDict.Add(_KEY, _VALUE);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        default:
                        {
                            // Row fields without a case here are ignored.
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
                
                // Filled from the pooled list while the using block still holds it; when field 4
                // is absent, the array has no elements.
                RefreshMonsterLevel = _tempRefreshMonsterLevel.ToArray();
                MonsterNumDict = _tempMonsterNumDict;
                MonsterChallengeTimesDict = _tempMonsterChallengeTimesDict;
            }
        }
    }
}
