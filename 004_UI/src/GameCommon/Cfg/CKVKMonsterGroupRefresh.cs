/*
 * Decodes a protobuf-encoded monster-group refresh table into three read-only dictionaries and
 * serves them through a lazily built static instance. The three maps are rows keyed by int,
 * ContentIndexIds mapping an int to an int-list message, and ContentMinVal mapping an int to an
 * int. The table constructor reads fields 2, 3 and 4 as repeated map entries, handing row values
 * to CKVKMonsterGroupRefreshCfg and list values to CListInt32InnerMessage, each of which reads
 * until its nested message ends. I, Count and ContainsKey use only Configs and load the table on
 * first use; Reload rebuilds it from AssetPath.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    public sealed class CKVKMonsterGroupRefresh : ConfigBase<CKVKMonsterGroupRefresh, CKVKMonsterGroupRefreshCfg, int>, IConfig<CKVKMonsterGroupRefreshCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKMonsterGroupRefresh.bytes";
        public const string FileName = "KVKMonsterGroupRefresh.bytes";
        public int CfgCount {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, CKVKMonsterGroupRefreshCfg> Configs {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, global::GameCommon.Cfg.CListInt32InnerMessage> ContentIndexIds {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, int> ContentMinVal {get;}
        


        /// <summary>
        /// Consumes the stream until ReadTag returns 0; each nested entry is bracketed by
        /// ReadMessageStart and a matching ReadMessageEnd.
        /// </summary>
        public CKVKMonsterGroupRefresh(CodedInputStream reader)
        {
            CfgCount = 0;
            // Each dictionary starts empty, so a missing section yields an empty map, never null.
            var _tempConfigsDict = new Dictionary<int, CKVKMonsterGroupRefreshCfg>();
            var _tempContentIndexIdsDict = new Dictionary<int, global::GameCommon.Cfg.CListInt32InnerMessage>();
            var _tempContentMinValDict = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes only Configs, and only for a positive count read before the
                        // first row: a count of 25 read first reserves 25 slots, while a count
                        // read after rows keeps the rows already added.
                        if (CfgCount > 0 && _tempConfigsDict.Count == 0)
                        {
                            _tempConfigsDict = new Dictionary<int, CKVKMonsterGroupRefreshCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            CKVKMonsterGroupRefreshCfg _value = null;
                            
                            // Inside an entry, tag 8 is the key and tag 18 is the nested row;
                            // other tags are skipped.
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
                                            _value = new CKVKMonsterGroupRefreshCfg(reader);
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
                            
                            // Stored under the entry key, not the row's ID; an entry without a row
                            // maps to null, and a repeated key makes Add throw.
                            _tempConfigsDict.Add(_key, _value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26:
                    {
                        // Field 3 entries carry a nested list message as their value and go to
                        // ContentIndexIds.
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            global::GameCommon.Cfg.CListInt32InnerMessage _value = null;
                            
                            // The entry loop reuses tag and ends at 0; the outer loop reads a new
                            // tag before testing it again.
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
                                            _value = new global::GameCommon.Cfg.CListInt32InnerMessage(reader);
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
                            
                            // Same rules as for Configs: key 0 if absent, a null value if absent,
                            // and an exception on a duplicate key.
                            _tempContentIndexIdsDict.Add(_key, _value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 34:
                    {
                        // Field 4 entries hold two varints, the key in field 1 and the value in
                        // field 2, both defaulting to 0.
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
                            
                            // A repeated key throws here too, and an entry with only a key stores
                            // 0 as its value.
                            _tempContentMinValDict.Add(_KEY, _VALUE);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        // Top-level fields without a case are skipped.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            
            Configs = _tempConfigsDict;
            ContentIndexIds = _tempContentIndexIdsDict;
            ContentMinVal = _tempContentMinValDict;
        }

        private static CKVKMonsterGroupRefresh sInstance;

        /// <summary>
        /// Loaded from AssetPath on first access and cached.
        /// </summary>
        public static CKVKMonsterGroupRefresh Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Null when the id is absent.
        /// </summary>
        public static CKVKMonsterGroupRefreshCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var val) ? val : null;
        }

        /// <summary>
        /// Counts rows in Configs only, not entries in the other two maps.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces all three maps together, since they live on the same instance; old references
        /// keep the old data.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One refresh row, decoded from a field-2 entry value.
    /// </summary>
    public sealed class CKVKMonsterGroupRefreshCfg :  ICfgProtoBase
    {
        public int ID {get;}
        public int GroupID {get;}
        public System.Collections.Generic.IReadOnlyList<int> PlotValueArea {get;}
        public long RefreshCD {get;}
        

        public CKVKMonsterGroupRefreshCfg(CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            // The pooled list gathers PlotValueArea values for the duration of the using block
            // only.
            using (ListPool<int>.Get(out var _tempPlotValueArea))
            {
                RefreshCD = default;
                uint tag;
                // ID and GroupID are int32 varints (tags 8 and 16), PlotValueArea is packed in
                // field 3 (tag 26), and RefreshCD is an int64 varint in field 4 (tag 32).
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
                            GroupID = reader.ReadInt32();
                            break;
                        }
                        case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Reads varints until the packed block's limit; an empty block
                                // adds nothing.
                                while (!reader.ReachedLimit)
                                {
                                    int _repeatedElement = reader.ReadInt32();
                                    _tempPlotValueArea.Add(_repeatedElement);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        case 32:
                        {
                            // A 64-bit read, so values beyond the int range are kept.
                            RefreshCD = reader.ReadInt64();
                            break;
                        }
                        default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
                
                // Built from the pooled list before the using block ends; with no field 3, the
                // array has no elements.
                PlotValueArea = _tempPlotValueArea.ToArray();
            }
        }
    }
}
