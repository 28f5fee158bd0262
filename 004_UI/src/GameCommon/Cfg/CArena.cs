/*
 * Loads the Arena table from protobuf data into a read-only map of rows keyed by int ID, together
 * with two top-level int lists, NoLoopIds and LoopIds. One pass over the stream fills all three.
 * Map entries nest a key and a row message, while fields 3 and 4 are packed int blocks. Those
 * blocks are collected into pooled lists and copied to arrays at the end. A lazily built shared
 * instance backs I, Count and ContainsKey.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CArena : ConfigBase<CArena, CArenaCfg, int>, IConfig<CArenaCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Arena.bytes";
        public const string FileName = "Arena.bytes";
        public CArena(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CArenaCfg> configs = new Dictionary<int, CArenaCfg>();
            // The pooled lists live only for the parse. ToArray copies their contents before the
            // using blocks end, and a field that never appears yields an empty array.
            using (var ___NoLoopIdsObj = ListPool<int>.Get(out var ___NoLoopIds))
            {
                using (var ___LoopIdsObj = ListPool<int>.Get(out var ___LoopIds))
                {
                    uint tag;
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            // Field 1 is the row count. It presizes the dictionary only while
                            // nothing has been added, so a count arriving after rows can't drop
                            // them; 0 or below keeps the default size.
                            case 8:
                                CfgCount = reader.ReadInt32();
                                if (CfgCount > 0)
                                {
                                    if (configs.Count == 0)
                                    {
                                        configs = new Dictionary<int, CArenaCfg>(CfgCount);
                                    }
                                }
                                break;
                            case 18:
                                // Each field-2 entry holds a key (field 1) and a row message
                                // (field 2). A missing key files the row under 0, a missing row
                                // stores null, and a repeated key makes Add throw.
                                if (reader.ReadMessageStart())
                                {
                                    int cfgKey = 0;
                                    CArenaCfg cfgValue = null;
                                    uint dTag;
                                    while ((dTag = reader.ReadTag()) != 0)
                                    {
                                        switch (dTag)
                                        {
                                            case 8:
                                                cfgKey = reader.ReadInt32();
                                                break;
                                            case 18:
                                                if (reader.ReadMessageStart())
                                                {
                                                    cfgValue = new CArenaCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    configs.Add(cfgKey, cfgValue);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            // Tag 26 is field 3, sent packed as varints that are read until the
                            // block's limit. A block holding 1, 4 gives NoLoopIds [1, 4], and a
                            // second field-3 block would append to the same list.
                            case 26:
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        ___NoLoopIds.Add(value);
                                    }
                                    reader.ReadMessageEnd();
                                }
                                break;
                            // Tag 34 is field 4, which fills LoopIds the same way.
                            case 34:
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        ___LoopIds.Add(value);
                                    }
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                    }
                    // All three results are assigned only after the stream has ended.
                    Configs = configs;
                    NoLoopIds = ___NoLoopIds.ToArray();
                    LoopIds = ___LoopIds.ToArray();
                }
            }
        }

        /// <summary>
        /// Stays null until the first access through Instance, I, Count or ContainsKey, which
        /// builds the table from AssetPath.
        /// </summary>
        private static CArena sInstance;
        public static CArena Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = CreateInstance(AssetPath);
                return sInstance;
            }
        }
        public static CArenaCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CArenaCfg> Configs { get; }

        public IReadOnlyList<int> NoLoopIds { get; }

        public IReadOnlyList<int> LoopIds { get; }

        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the shared table; references taken earlier, including the list properties, keep
        /// the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CArenaCfg : ICfgProtoBase
    {
        /// <summary>
        /// Row fields 1 to 5 are varints with tags 8 to 40; any field absent from the row's message
        /// stays 0.
        /// </summary>
        public CArenaCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.HeroID = 0;
            this.RankSeason = 0;
            this.Shop = 0;
            this.RankDaily = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        HeroID = reader.ReadInt32();
                        break;
                    case 24:
                        RankSeason = reader.ReadInt32();
                        break;
                    case 32:
                        Shop = reader.ReadInt32();
                        break;
                    case 40:
                        RankDaily = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }
        public int HeroID { get; }
        public int RankSeason { get; }
        public int Shop { get; }
        public int RankDaily { get; }
    }
}
