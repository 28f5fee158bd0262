/*
 * Decodes a protobuf-encoded LOD display table into three read-only dictionaries and serves them
 * through a lazily built static instance: rows keyed by int, plus two int-to-list maps named
 * ID2LODs and LOD2IDs. The table constructor reads top-level fields 2, 3 and 4 as repeated map
 * entries. Each entry is a nested message with an int key in field 1 and a nested value in field
 * 2, and that value is handed to CKVKLODShowCfg or CListInt32InnerMessage to decode. I, Count and
 * ContainsKey use only Configs and load the table on first use; Reload rebuilds it from the same
 * asset.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    public sealed class CKVKLODShow : ConfigBase<CKVKLODShow, CKVKLODShowCfg, int>, IConfig<CKVKLODShowCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKLODShow.bytes";
        public const string FileName = "KVKLODShow.bytes";
        public int CfgCount {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, CKVKLODShowCfg> Configs {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, global::GameCommon.Cfg.CListInt32InnerMessage> ID2LODs {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, global::GameCommon.Cfg.CListInt32InnerMessage> LOD2IDs {get;}
        


        public CKVKLODShow(CodedInputStream reader)
        {
            CfgCount = 0;
            // All three dictionaries start empty, so a section missing from the data leaves an
            // empty map rather than null.
            var _tempConfigsDict = new Dictionary<int, CKVKLODShowCfg>();
            var _tempID2LODsDict = new Dictionary<int, global::GameCommon.Cfg.CListInt32InnerMessage>();
            var _tempLOD2IDsDict = new Dictionary<int, global::GameCommon.Cfg.CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // CfgCount only sizes Configs; ID2LODs and LOD2IDs are never pre-sized.
                        // Pre-sizing happens only for a positive count seen before the first row:
                        // a count of 12 read first reserves room for 12 rows, while a count read
                        // after some rows leaves them in place.
                        if (CfgCount > 0 && _tempConfigsDict.Count == 0)
                        {
                            _tempConfigsDict = new Dictionary<int, CKVKLODShowCfg>(CfgCount);
                        }
                        break;
                    }
                    // Tag 18 is field 2, length-delimited, and each occurrence carries one key/row
                    // entry.
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            CKVKLODShowCfg _value = null;
                            
                            // The inner loop reuses tag and stops when ReadTag returns 0 at the
                            // end of the entry; the outer loop then reads a fresh tag before
                            // testing it again.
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
                                            // The row constructor consumes the row's fields until
                                            // its own ReadTag returns 0, and the matching
                                            // ReadMessageEnd follows right after.
                                            _value = new CKVKLODShowCfg(reader);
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
                            
                            // A missing key stores 0 and a missing row stores null; Add throws if
                            // the same key appears twice.
                            _tempConfigsDict.Add(_key, _value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Tag 26 is field 3; it is decoded exactly like the row entries but with a
                    // CListInt32InnerMessage value, and goes into ID2LODs.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            global::GameCommon.Cfg.CListInt32InnerMessage _value = null;
                            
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
                            
                            _tempID2LODsDict.Add(_key, _value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Tag 34 is field 4, with the same entry layout, and goes into LOD2IDs; the
                    // two maps are read independently, and nothing here checks that they agree.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            global::GameCommon.Cfg.CListInt32InnerMessage _value = null;
                            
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
                            
                            _tempLOD2IDsDict.Add(_key, _value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        // Top-level fields with other tags are skipped.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            
            Configs = _tempConfigsDict;
            ID2LODs = _tempID2LODsDict;
            LOD2IDs = _tempLOD2IDsDict;
        }

        private static CKVKLODShow sInstance;

        /// <summary>
        /// Loaded on first access from AssetPath and cached in sInstance.
        /// </summary>
        public static CKVKLODShow Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Looks up Configs only and returns null when the id is absent.
        /// </summary>
        public static CKVKLODShowCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var val) ? val : null;
        }

        /// <summary>
        /// Number of decoded rows, not the CfgCount read from the data.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the cache; rows and instances fetched earlier are left unchanged.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One row, decoded from the value message of a field-2 entry.
    /// </summary>
    public sealed class CKVKLODShowCfg :  ICfgProtoBase
    {
        public int ID {get;}
        public int LOD1 {get;}
        public int LOD2 {get;}
        public int LOD3 {get;}
        /// <summary>
        /// Both the initializer and the constructor set this to "", so a row without field 5
        /// reports an empty string, not null.
        /// </summary>
        [ClientOnly] public string DKIcon {get;} = "";
        

        public CKVKLODShowCfg(CodedInputStream reader)
        {
            ID = default;
            LOD1 = default;
            LOD2 = default;
            LOD3 = default;
            DKIcon = "";
            // Fields 1–4 are varints (tags 8, 16, 24 and 32) and default to 0; field 5 (tag 42) is
            // a length-delimited string.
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
                        LOD1 = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        LOD2 = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        LOD3 = reader.ReadInt32();
                        break;
                    }
                    case 42:
                    {
                        // Interned so that rows sharing the same icon name share one string
                        // instance.
                        DKIcon = string.Intern(reader.ReadString());
                        break;
                    }
                    default:
                    {
                        // Row fields with other tags are skipped.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }
}
