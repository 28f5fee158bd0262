/*
 * Loads the like-item table from protobuf data into a read-only map from int key to CLikeCfg, plus
 * a separate int list exposed as IDs, and serves both through a lazily created static instance.
 * The constructor walks the top-level fields. Field 1 gives a declared count used to pre-size the
 * map, field 2 repeats once per map entry and hands its nested message to the CLikeCfg
 * constructor, and field 3 carries packed ints. Every static member goes through Instance, which
 * calls CreateInstance(AssetPath) on first use; Reload swaps in a freshly created instance.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed partial class CLike : ConfigBase<CLike, CLikeCfg, int>, IConfig<CLikeCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Like.bytes";
        public const string FileName = "Like.bytes";
        private static CLike sInstance;
        /// <summary>
        /// Declared count from field 1. It only sizes the dictionary and can differ from
        /// Configs.Count, which is what the static Count returns.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CLikeCfg> Configs { get; }
        public IReadOnlyList<int> IDs { get; }
    }
    public sealed partial class CLike : ConfigBase<CLike, CLikeCfg, int>, IConfig<CLikeCfg, int>
    {
        public CLike(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CLikeCfg>();
            using (var pooledList = ListPool<int>.Get(out var firstShow))
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // The map is replaced only while it is still empty, so a count that
                            // arrives after entries keeps them. For example, CfgCount 50 read
                            // before any entry gives a map pre-sized for 50.
                            if (CfgCount > 0 && configs.Count == 0)
                            {
                                configs = new Dictionary<int, CLikeCfg>(CfgCount);
                            }

                            continue;
                        }
                        case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Key and value start at defaults. An entry missing field 1 is
                                // stored under key 0, and one missing field 2 (or whose nested
                                // read is refused) stores null.
                                int key = default;
                                CLikeCfg value = default;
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
                                                value = new CLikeCfg(reader);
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

                                // Dictionary.Add throws ArgumentException when two entries share a
                                // key, so duplicate IDs in the data stop the whole load.
                                configs.Add(key, value);
                                reader.ReadMessageEnd();
                            }

                            continue;
                        }
                        case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 3 is packed: ints are read back to back until the nested
                                // limit, and a second occurrence appends to the same list. An
                                // unpacked encoding (tag 24) would fall to the default branch and
                                // be skipped.
                                while (!reader.ReachedLimit)
                                {
                                    var i = reader.ReadInt32();
                                    firstShow.Add(i);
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
                IDs = firstShow.ToArray();
            }
        }

        public static CLike Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown ID instead of throwing, so callers must check the result.
        /// </summary>
        public static CLikeCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Later static calls see the new data, while any CLike reference taken earlier still
        /// points at the old instance.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
