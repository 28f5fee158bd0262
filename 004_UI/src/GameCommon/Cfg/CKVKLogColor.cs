/*
 * Decodes a protobuf-encoded table of log colours into a read-only dictionary of rows keyed by int
 * and exposes it through a lazily built static instance. The table constructor reads repeated map
 * entries from field 2, hands each entry's nested value to CKVKLogColorCfg, and stores the row
 * under the entry's key. The row constructor reads an int ID and a Color string. The static
 * helpers I, Count and ContainsKey go through Instance, so the first of them to run loads the
 * asset, and Reload replaces it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    public sealed class CKVKLogColor : ConfigBase<CKVKLogColor, CKVKLogColorCfg, int>, IConfig<CKVKLogColorCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKLogColor.bytes";
        public const string FileName = "KVKLogColor.bytes";
        public int CfgCount {get;}
        public System.Collections.Generic.IReadOnlyDictionary<int, CKVKLogColorCfg> Configs {get;}
        


        public CKVKLogColor(CodedInputStream reader)
        {
            CfgCount = 0;
            var _tempConfigsDict = new Dictionary<int, CKVKLogColorCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes Configs only for a positive count read before any row; a count
                        // of 0 or less, or one that arrives after rows, leaves the existing
                        // dictionary as it is.
                        if (CfgCount > 0 && _tempConfigsDict.Count == 0)
                        {
                            _tempConfigsDict = new Dictionary<int, CKVKLogColorCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key = 0;
                            CKVKLogColorCfg _value = null;
                            
                            // Entry layout: the key is field 1 as a varint (tag 8) and the row is
                            // field 2 as a nested message (tag 18); other tags inside the entry
                            // are skipped.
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
                                            _value = new CKVKLogColorCfg(reader);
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
                            
                            // An entry lacking a key or a row is stored as 0 or null, and a
                            // repeated key makes Add throw.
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

        private static CKVKLogColor sInstance;

        /// <summary>
        /// Created from AssetPath on the first read and cached.
        /// </summary>
        public static CKVKLogColor Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CKVKLogColorCfg I(int typeID)
        {
            // Null when the id is missing.
            return Instance.Configs.TryGetValue(typeID, out var val) ? val : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Existing references to the old instance keep the old colours.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CKVKLogColorCfg :  ICfgProtoBase
    {
        [ClientOnly] public int ID {get;}
        [ClientOnly] public string Color {get;} = "";
        

        /// <summary>
        /// Color starts as "" and stays so when field 2 is absent; ID stays 0 without field 1.
        /// </summary>
        public CKVKLogColorCfg(CodedInputStream reader)
        {
            ID = default;
            Color = "";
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
                    case 18:
                    {
                        // Interned so that equal colour strings across rows share one instance.
                        Color = string.Intern(reader.ReadString());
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
