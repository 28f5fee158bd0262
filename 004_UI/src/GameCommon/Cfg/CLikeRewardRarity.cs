/*
 * Loads the like-reward rarity table from protobuf data into a map from int key to
 * CLikeRewardRarityCfg and two int lists, Weights and Rarity. These are exposed through a lazily
 * created static instance. Field 1 carries a declared count that pre-sizes the map, and field 2
 * repeats once per map entry, with its nested value going to the CLikeRewardRarityCfg constructor.
 * Fields 3 and 4 carry packed ints gathered in two pooled lists. Static lookups all go through
 * Instance, and Reload replaces it with a freshly built one.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed partial class CLikeRewardRarity : ConfigBase<CLikeRewardRarity, CLikeRewardRarityCfg, int>, IConfig<CLikeRewardRarityCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/LikeRewardRarity.bytes";
        public const string FileName = "LikeRewardRarity.bytes";
        private static CLikeRewardRarity sInstance;
        /// <summary>
        /// Count declared in field 1. It only sizes the dictionary and may differ from the static
        /// Count, which counts real entries.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CLikeRewardRarityCfg> Configs { get; }
        public IReadOnlyList<int> Weights { get; }
        public IReadOnlyList<int> Rarity { get; }
    }
    public sealed partial class CLikeRewardRarity : ConfigBase<CLikeRewardRarity, CLikeRewardRarityCfg, int>, IConfig<CLikeRewardRarityCfg, int>
    {
        public CLikeRewardRarity(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CLikeRewardRarityCfg>();
            // Two separate pooled lists keep field 3 and field 4 apart, and each is copied to an
            // array before its using scope ends.
            using (var pooledList = ListPool<int>.Get(out var firstShow))
            using (var pooledList2 = ListPool<int>.Get(out var tmpRarity))
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Replacement only happens while the map is empty, so no entry is lost
                            // if the count comes late. CfgCount 8 read first gives a map with
                            // capacity 8.
                            if (CfgCount > 0 && configs.Count == 0)
                            {
                                configs = new Dictionary<int, CLikeRewardRarityCfg>(CfgCount);
                            }

                            continue;
                        }
                        case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // An entry lacking field 1 lands under key 0, and one lacking
                                // field 2 stores a null value.
                                int key = default;
                                CLikeRewardRarityCfg value = default;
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
                                                value = new CLikeRewardRarityCfg(reader);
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

                                // A repeated key makes Dictionary.Add throw ArgumentException,
                                // aborting the load.
                                configs.Add(key, value);
                                reader.ReadMessageEnd();
                            }

                            continue;
                        }
                        case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var i = reader.ReadInt32();
                                    firstShow.Add(i);
                                }

                                reader.ReadMessageEnd();
                            }

                            continue;
                        }
                        case 34:
                        {
                            // Weights and Rarity are filled independently, so their lengths are
                            // whatever the data holds. An unpacked field 4 (tag 32) would be
                            // skipped by the default branch.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var i = reader.ReadInt32();
                                    tmpRarity.Add(i);
                                }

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
                Weights = firstShow.ToArray();
                Rarity = tmpRarity.ToArray();
            }
        }

        public static CLikeRewardRarity Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Unknown IDs give null rather than an exception.
        /// </summary>
        public static CLikeRewardRarityCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Callers holding the previous instance keep seeing the old tables; only later static
        /// access sees the reloaded data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
