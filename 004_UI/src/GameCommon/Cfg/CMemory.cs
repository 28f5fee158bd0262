/*
 * Decodes the memory table from a protobuf stream into CMemoryCfg records keyed by int and serves
 * it through one lazily built shared instance. The manager reads a count and map entries, passing
 * each record's nested bytes to the CMemoryCfg constructor on the same reader. Every static lookup
 * goes through Instance, so the first call loads the asset and Reload swaps in a new one.
 */
using GameCommon;
using GameCommon.Pool;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 心相配置管理类
    /// </summary>
    public sealed class CMemory : ConfigBase<CMemory, CMemoryCfg, int>, IConfig<CMemoryCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Memory.bytes";
        public const string FileName = "Memory.bytes";

        /// <summary>
        /// Holds the count as written in the stream and serves only as a sizing hint; the static
        /// Count reports Configs.Count instead.
        /// </summary>
        public int CfgCount {get;} = 0;

        public IReadOnlyDictionary<int, CMemoryCfg> Configs {get;}
        public CMemory(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CMemoryCfg> _configs = new Dictionary<int, CMemoryCfg>();
            uint tag;
            // Only field 1 (tag 8, the count) and field 2 (tag 18, the map entries) are read; all
            // other tags are skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizes only while the dictionary is empty, so entries already read are
                        // never dropped; a count of 200 arriving first reserves room for 200
                        // records.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CMemoryCfg>(CfgCount);
                        }
                        break;
                    // In each entry the key is field 1 and the record is field 2; a missing key
                    // stays 0, and a missing record stores null.
                    case 18:
                    {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                CMemoryCfg value = default;

                                uint keyValueTag;
                                while ((keyValueTag = reader.ReadTag()) != 0)
                                {
                                    switch (keyValueTag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 18:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                value = new CMemoryCfg(reader);
                                                reader.ReadMessageEnd();
                                            }
                                        }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // Throws ArgumentException on a duplicate key, which ends the
                                // load.
                                _configs.Add(key, value);

                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
        }
        static CMemory sInstance = null;
        /// <summary>
        /// Built on first access from AssetPath, then reused until Reload.
        /// </summary>
        public static CMemory Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public static CMemoryCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CMemoryCfg cfg))
            {
                return null;
            }
            return cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Earlier references to the old instance keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }

    }

    public sealed class CMemoryCfg : ICfgProtoBase
    {
        string mName;
        /// <summary>
        /// Looks up the text key built from ID, such as TXT_Memory_Name_7 for ID 7, once and caches
        /// the result; a null result is not cached and is looked up again on the next read.
        /// </summary>
        public string Name  {
            get{
                if (mName == null) {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Memory_Name_{ID}"));
                }
                return mName;
            }
        }
        string mDesc;
        public string Desc  {
            get{
                if (mDesc == null) {
                    mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Memory_Desc_{ID}"));
                }
                return mDesc;
            }
        }
        public int ID { get;}
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Dialogue { get;}
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKImageSmall { get; } = "";
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKImageBig { get; } = "";
        public int ShardsCount { get;}
        public int Rarity { get;}
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKFrameSmall { get; } = "";
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKFrame { get; } = "";
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Sort { get;}
        public int LevelData { get;}
        public int BreakData { get;}
        public int AttriData { get;}
        /// <summary>
        /// ID is field 1 (tag 8) and Dialogue is field 4 (tag 32); the four image and frame strings
        /// are fields 5, 6, 9 and 10, and the remaining ints are fields 7, 8 and 11 to 14. Fields 2
        /// and 3 and any unknown fields are skipped. Strings are interned so that repeated paths
        /// share one instance.
        /// </summary>
        public CMemoryCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            Dialogue = 0;
            DKImageSmall = "";
            DKImageBig = "";
            ShardsCount = 0;
            Rarity = 0;
            DKFrameSmall = "";
            DKFrame = "";
            Sort = 0;
            LevelData = 0;
            BreakData = 0;
            AttriData = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                        case 8:
                        ID = reader.ReadInt32();
                        break;
                        case 32:
                        Dialogue = reader.ReadInt32();
                        break;
                        case 42:
                        DKImageSmall = string.Intern(reader.ReadString());
                        break;
                        case 50:
                        DKImageBig = string.Intern(reader.ReadString());
                        break;
                        case 56:
                        ShardsCount = reader.ReadInt32();
                        break;
                        case 64:
                        Rarity = reader.ReadInt32();
                        break;
                        case 74:
                        DKFrameSmall = string.Intern(reader.ReadString());
                        break;
                        case 82:
                        DKFrame = string.Intern(reader.ReadString());
                        break;
                        case 88:
                        Sort = reader.ReadInt32();
                        break;
                        case 96:
                        LevelData = reader.ReadInt32();
                        break;
                        case 104:
                        BreakData = reader.ReadInt32();
                        break;
                        case 112:
                        AttriData = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

    }

}
