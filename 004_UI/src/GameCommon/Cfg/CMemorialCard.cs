/*
 * Decodes the memorial-card table from a protobuf stream into card records keyed by int, plus two
 * int lists, and serves them through one lazily built shared instance. The constructor dispatches
 * on top-level tags and hands each record's bytes to the CMemorialCardCfg constructor on the same
 * reader. I, Count and ContainsKey all go through Instance, so whichever of them runs first
 * triggers loading, and Reload swaps in a new instance.
 */
using GameCommon;
using GameCommon.Pool;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 纪念卡配置管理类
    /// </summary>
    public sealed class CMemorialCard : ConfigBase<CMemorialCard, CMemorialCardCfg, int>, IConfig<CMemorialCardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MemorialCard.bytes";
        public const string FileName = "MemorialCard.bytes";

        /// <summary>
        /// Holds the count exactly as written in the stream; it is only a sizing hint and can
        /// differ from Configs.Count, which is what the static Count reports.
        /// </summary>
        public int CfgCount {get;} = 0;

        public IReadOnlyDictionary<int, CMemorialCardCfg> Configs {get;}

        public IReadOnlyList<int> IDs { get;  }
        public IReadOnlyList<int> PropIDs { get;  }
        public CMemorialCard(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CMemorialCardCfg> _configs = new Dictionary<int, CMemorialCardCfg>();
        using (var _listPool1 = ListPool<int>.Get(out var _idsList))
        using (var _listPool2 = ListPool<int>.Get(out var _propIDsList))
        {
            uint tag;
            // A tag is the field number times eight plus the wire type, so 8 is field 1 as a
            // varint and 18, 26 and 34 are fields 2 to 4 as length-delimited data; the loop ends
            // when ReadTag returns 0.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizing happens only while the dictionary is empty, so entries read
                        // before the count are kept; a count of 120 read first gives room for 120
                        // entries.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CMemorialCardCfg>(CfgCount);
                        }
                        break;
                    // Each map entry has its key in field 1 and its record in field 2; a missing
                    // key stays 0, and a missing record stores null under that key.
                    case 18:
                    {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                CMemorialCardCfg value = default;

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
                                                value = new CMemorialCardCfg(reader);
                                                reader.ReadMessageEnd();
                                            }
                                        }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // Add throws ArgumentException on a repeated key, so duplicate ids
                                // abort the whole load.
                                _configs.Add(key, value);

                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                        // Only the packed form is read, taking varints until the nested length
                        // runs out; an unpacked field 3 would arrive as tag 24 and be skipped by
                        // the default branch.
                        case 26: {
                                if (reader.ReadMessageStart())
                                { 
                                    while (!reader.ReachedLimit)
                                    {
                                        int _idsElement = reader.ReadInt32();
                                        _idsList.Add(_idsElement);
                                    }
                                    reader.ReadMessageEnd();
                                }
                            }
                            break;
                        case 34: {
                                if (reader.ReadMessageStart())
                                { 
                                    while (!reader.ReachedLimit)
                                    {
                                        int _propIDsElement = reader.ReadInt32();
                                        _propIDsList.Add(_propIDsElement);
                                    }
                                    reader.ReadMessageEnd();
                                }
                            }
                            break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
            // The copies must be made inside the using blocks, before the pooled lists go back to
            // the pool, so that IDs and PropIDs keep their own data.
            IDs = _idsList.ToArray();
            PropIDs = _propIDsList.ToArray();
        }
        }
        static CMemorialCard sInstance = null;
        /// <summary>
        /// Built on first access from AssetPath and cached until Reload replaces it.
        /// </summary>
        public static CMemorialCard Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown id rather than throwing, so callers must check the result.
        /// </summary>
        public static CMemorialCardCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CMemorialCardCfg cfg))
            {
                return null;
            }
            return cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Code still holding the old instance keeps seeing the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }

    }

    public sealed class CMemorialCardCfg : ICfgProtoBase
    {
        public int PropertyGroup { get; }
        public int PopSorting { get; }
        string mName;
        /// <summary>
        /// The key is built from ID, so ID 1001 gives TXT_MemorialCard_Name_1001, and the helper's
        /// result is cached; if the helper returns null, the lookup repeats on every read. The
        /// other text properties follow the same pattern.
        /// </summary>
        public string Name  {
            get{
                if (mName == null) {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_MemorialCard_Name_{ID}"));
                }
                return mName;
            }
        }
        string mDesc;
        public string Desc  {
            get{
                if (mDesc == null) {
                    mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_MemorialCard_Desc_{ID}"));
                }
                return mDesc;
            }
        }
        string mGetTips;
        public string GetTips  {
            get{
                if (mGetTips == null) {
                    mGetTips = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_MemorialCard_GetTips_{ID}"));
                }
                return mGetTips;
            }
        }
        string mGetMoreTips;
        public string GetMoreTips  {
            get{
                if (mGetMoreTips == null) {
                    mGetMoreTips = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_MemorialCard_GetMoreTips_{ID}"));
                }
                return mGetMoreTips;
            }
        }
        public int ID { get;}
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKImageSmall { get; } = "";
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKImageBig { get; } = "";
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKFrame { get; } = "";
        /// <summary>
        /// Field 1 is ID, fields 4 to 6 are interned strings, and fields 9 and 10 are varints;
        /// field numbers 2, 3, 7, 8 and any others are skipped. Reading stops when ReadTag returns
        /// 0 at the end of the nested message that the caller opened.
        /// </summary>
        public CMemorialCardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            DKImageSmall = "";
            DKImageBig = "";
            DKFrame = "";
            PropertyGroup = 0;
            PopSorting = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                        case 8:
                        ID = reader.ReadInt32();
                        break;
                        case 34:
                        DKImageSmall = string.Intern(reader.ReadString());
                        break;
                        case 42:
                        DKImageBig = string.Intern(reader.ReadString());
                        break;
                        case 50:
                        DKFrame = string.Intern(reader.ReadString());
                        break;
                        case 72:
                        PropertyGroup = reader.ReadInt32();
                        break;
                        case 80:
                        PopSorting = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

    }

}
