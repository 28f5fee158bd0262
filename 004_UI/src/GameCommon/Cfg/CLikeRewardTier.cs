/*
 * Loads the like-reward tier table from protobuf data into two read-only maps and exposes them
 * through a lazily created static instance. Configs maps int key to CLikeRewardTierCfg, and
 * WeightsDic maps int to int. Field 1 is a declared count used to pre-size Configs, and field 2
 * repeats once per Configs entry, with its nested value parsed by CLikeRewardTierCfg. Field 3
 * repeats once per WeightsDic entry, with an int key in field 1 and an int value in field 2.
 * Static lookups go through Instance, which Reload replaces.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed partial class CLikeRewardTier : ConfigBase<CLikeRewardTier, CLikeRewardTierCfg, int>, IConfig<CLikeRewardTierCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/LikeRewardTier.bytes";
        public const string FileName = "LikeRewardTier.bytes";
        private static CLikeRewardTier sInstance;
        /// <summary>
        /// Declared count from field 1, used only to size Configs. It is not checked against the
        /// number of entries actually read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CLikeRewardTierCfg> Configs { get; }
        public IReadOnlyDictionary<int, int> WeightsDic { get; }
    }
    public sealed partial class CLikeRewardTier : ConfigBase<CLikeRewardTier, CLikeRewardTierCfg, int>, IConfig<CLikeRewardTierCfg, int>
    {
        public CLikeRewardTier(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CLikeRewardTierCfg>();
            // A plain dictionary, assigned as-is to WeightsDic at the end rather than copied.
            var firstShow = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Configs is rebuilt only while still empty. For example, a CfgCount of 12
                        // seen first gives capacity 12, while a count arriving after entries
                        // leaves them in place.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CLikeRewardTierCfg>(CfgCount);
                        }

                        continue;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A missing key defaults to 0, and a missing or refused value defaults
                            // to null.
                            int key = default;
                            CLikeRewardTierCfg value = default;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        continue;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CLikeRewardTierCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        continue;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        continue;
                                    }
                                }
                            }

                            // Duplicate keys throw ArgumentException from Dictionary.Add and abort
                            // loading.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        continue;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Each field-3 entry is a small message: tag 8 gives the key and tag
                            // 16 the int value. An entry missing either stores 0 for it, so an
                            // entry with only key 3 maps 3 to 0.
                            int key = default;
                            int value = default;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        continue;
                                    }
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        continue;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        continue;
                                    }
                                }
                            }

                            // A duplicate weight key also makes Dictionary.Add throw here.
                            firstShow.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        continue;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        continue;
                    }
                }
            }

            Configs = configs;
            WeightsDic = firstShow;
        }

        public static CLikeRewardTier Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an ID not in Configs. WeightsDic has no static accessor and is read
        /// through Instance.
        /// </summary>
        public static CLikeRewardTierCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Rebuilds from AssetPath; earlier references to the old instance keep the old maps.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
