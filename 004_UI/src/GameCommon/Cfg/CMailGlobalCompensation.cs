/*
 * Loads the server-wide compensation mail table from protobuf data into a map from int key to
 * CMailGlobalCompensationCfg, plus an int list exposed as RequireLevels. Both are served through a
 * lazily created static instance. The constructor handles three top-level fields: a declared count
 * that pre-sizes the map, one field-2 message per map entry whose nested value is parsed by
 * CMailGlobalCompensationCfg, and packed ints in field 3. Every static accessor reads Instance,
 * which is created from AssetPath on first use and replaced by Reload.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 全局邮件发放, 发给全服
    public sealed partial class CMailGlobalCompensation : ConfigBase<CMailGlobalCompensation, CMailGlobalCompensationCfg, int>, IConfig<CMailGlobalCompensationCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MailGlobalCompensation.bytes";
        public const string FileName = "MailGlobalCompensation.bytes";
        private static CMailGlobalCompensation sInstance;
        /// <summary>
        /// Declared entry count from field 1. The static Count reports the actual map size, which
        /// may differ.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CMailGlobalCompensationCfg> Configs { get; }
        public IReadOnlyList<int> RequireLevels { get; }
    }
    public sealed partial class CMailGlobalCompensation : ConfigBase<CMailGlobalCompensation, CMailGlobalCompensationCfg, int>, IConfig<CMailGlobalCompensationCfg, int>
    {
        public CMailGlobalCompensation(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CMailGlobalCompensationCfg>();
            // The pooled list only gathers field-3 ints. RequireLevels receives an array copy made
            // inside the using scope.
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
                            // Pre-sizing replaces the map only while it is empty, so entries
                            // already read are never dropped. CfgCount 30 read first gives
                            // capacity 30.
                            if (CfgCount > 0 && configs.Count == 0)
                            {
                                configs = new Dictionary<int, CMailGlobalCompensationCfg>(CfgCount);
                            }

                            continue;
                        }
                        case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // An entry without field 1 is stored under key 0, and one without
                                // field 2 stores null.
                                int key = default;
                                CMailGlobalCompensationCfg value = default;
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
                                                value = new CMailGlobalCompensationCfg(reader);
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

                                // Dictionary.Add throws ArgumentException on a repeated key,
                                // ending the load.
                                configs.Add(key, value);
                                reader.ReadMessageEnd();
                            }

                            continue;
                        }
                        case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Reads every int in the packed payload up to the nested limit.
                                // Several field-3 occurrences append to one list, and an unpacked
                                // form (tag 24) is skipped.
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
                RequireLevels = firstShow.ToArray();
            }
        }

        public static CMailGlobalCompensation Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for unknown IDs, with no exception.
        /// </summary>
        public static CMailGlobalCompensationCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// References to the previous instance are untouched and keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
