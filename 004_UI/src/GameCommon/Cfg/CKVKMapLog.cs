/*
 * Decodes a protobuf-encoded map-log table into a read-only dictionary of rows keyed by int and
 * serves it through a lazily built static instance. The table constructor reads field-2 map
 * entries and hands each nested value to CKVKMapLogCfg, which reads ID, Type and ArgsNum. The
 * row's Content text is not stored in the data; it is looked up from the row's ID the first time
 * it is read. The static helpers go through Instance, which loads on first use, and Reload
 * rebuilds it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    public sealed class CKVKMapLog : ConfigBase<CKVKMapLog, CKVKMapLogCfg, int>, IConfig<CKVKMapLogCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKMapLog.bytes";
        public const string FileName = "KVKMapLog.bytes";
        public int CfgCount {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, CKVKMapLogCfg> Configs {get;}
        


        public CKVKMapLog(CodedInputStream reader)
        {
            CfgCount = 0;
            var _tempConfigsDict = new Dictionary<int, CKVKMapLogCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // A positive count seen before any row pre-sizes Configs; otherwise the
                        // dictionary is left as it is.
                        if (CfgCount > 0 && _tempConfigsDict.Count == 0)
                        {
                            _tempConfigsDict = new Dictionary<int, CKVKMapLogCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            CKVKMapLogCfg _value = null;
                            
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
                                            _value = new CKVKMapLogCfg(reader);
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
                            
                            // Stored under the entry's key, which is 0 if the entry has no key
                            // field and maps to null if it has no row; duplicate keys make Add
                            // throw.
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

        private static CKVKMapLog sInstance;

        /// <summary>
        /// Loaded lazily from AssetPath and cached.
        /// </summary>
        public static CKVKMapLog Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CKVKMapLogCfg I(int typeID)
        {
            // Returns null for an unknown id.
            return Instance.Configs.TryGetValue(typeID, out var val) ? val : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Rows already handed out, including their cached Content, are not refreshed.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CKVKMapLogCfg :  ICfgProtoBase
    {
        public int ID {get;}
        public int Type {get;}
        public int ArgsNum {get;}
        
        /// <summary>
        /// Null until Content is first read; afterwards it holds the cached result.
        /// </summary>
        private string mContent;
        public string Content
        {
            get
            {
                if (mContent == null)
                {
                    // Builds a key from the row's ID (ID 12 gives "TXT_KVKMapLog_Content_12") and
                    // passes it to CfgHelper.CheckAndConvertCfgTxtToEmpty; because ID is fixed
                    // after construction, caching the first result stays consistent with it.
                    mContent = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_KVKMapLog_Content_{ID}"));
                }
                return mContent;
            }
        }

        public CKVKMapLogCfg(CodedInputStream reader)
        {
            ID = default;
            Type = default;
            ArgsNum = default;
            // ID (tag 8), Type (tag 16) and ArgsNum (tag 32, field 4) are varints that default to
            // 0; field 3 has no case here and is skipped along with any other unknown field.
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
                        Type = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        ArgsNum = reader.ReadInt32();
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
