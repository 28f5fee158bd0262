/*
 * Decodes the season hero table from protobuf bytes into an int-keyed row lookup and a map from
 * int to int lists, kept in a static instance. The table constructor passes the reader to the row
 * constructor for each row entry and to CListInt32InnerMessage for each list entry. Rows hold only
 * four ints, so no pooled lists are needed. Lookups go through Instance, which loads the table on
 * first use.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CKVKSeasonHero : ConfigBase<CKVKSeasonHero, CKVKSeasonHeroCfg, int>, IConfig<CKVKSeasonHeroCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKSeasonHero.bytes";
        public const string FileName = "KVKSeasonHero.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKSeasonHeroCfg> Configs { get; }
        /// <summary>
        /// Filled from top-level field 3 (tag 26); an entry without its nested value is stored as
        /// null.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> SeasonHeroIDs { get; }
        public CKVKSeasonHero(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var tempConfigs = new Dictionary<int, CKVKSeasonHeroCfg>();
            var tempSeasonHeroIDs = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is sized in advance only if the count comes before any row.
                    if (CfgCount > 0 && tempConfigs.Count == 0) { tempConfigs = new Dictionary<int, CKVKSeasonHeroCfg>(CfgCount); }
                    break;
                }
                case 18:
                {
                    if (reader.ReadMessageStart())
                    {
                        int Key = default;
                        CKVKSeasonHeroCfg Value = default;
                        uint tag1;
                        while ((tag1 = reader.ReadTag()) != 0)
                        switch (tag1)
                        {
                            case 8:
                            {
                                Key = reader.ReadInt32();
                                break;
                            }
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    Value = new CKVKSeasonHeroCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        // A missing key stores the row under 0, and a repeated key makes Add
                        // throw.
                        tempConfigs.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                case 26:
                {
                    if (reader.ReadMessageStart())
                    {
                        int Key = default;
                        CListInt32InnerMessage Value = default;
                        uint tag1;
                        while ((tag1 = reader.ReadTag()) != 0)
                        switch (tag1)
                        {
                            case 8:
                            {
                                Key = reader.ReadInt32();
                                break;
                            }
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    Value = new CListInt32InnerMessage(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        // Missing keys and repeated keys behave the same way as in the row map.
                        tempSeasonHeroIDs.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                default: reader.SkipLastField(); break;
            }
            Configs = tempConfigs;
            SeasonHeroIDs = tempSeasonHeroIDs;
        }
        private static CKVKSeasonHero sInstance;
        /// <summary>
        /// Loads through the base class's CreateInstance on first access and caches the result
        /// until Reload.
        /// </summary>
        public static CKVKSeasonHero Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CKVKSeasonHeroCfg I(int typeID)
        {
            // Null for an unknown ID and for an entry stored without a row.
            return !Instance.Configs.TryGetValue(typeID, out var cfg) ? null : cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Replaces the cached object; references taken earlier keep the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
    public sealed class CKVKSeasonHeroCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int GroupID { get; }
        public int Hero { get; }
        public int StarData { get; }
        /// <summary>
        /// Reads fields 1 to 4 as varints (tags 8, 16, 24 and 32); any field that is absent stays
        /// 0, and unknown fields are skipped.
        /// </summary>
        public CKVKSeasonHeroCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            Hero = default;
            StarData = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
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
                case 24:
                {
                    Hero = reader.ReadInt32();
                    break;
                }
                case 32:
                {
                    StarData = reader.ReadInt32();
                    break;
                }
                default: reader.SkipLastField(); break;
            }
        }
    }
}
