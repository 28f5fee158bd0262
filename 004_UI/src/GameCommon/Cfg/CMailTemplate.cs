/*
 * Loads the mail template table from protobuf data into a read-only map from int key to
 * CMailTemplateCfg and serves it through a lazily created static instance. Field 1 declares a
 * count that pre-sizes the map, and each field-2 message adds one entry whose nested value is
 * parsed by the CMailTemplateCfg constructor; other fields are skipped. Static lookups go through
 * Instance, which is created from AssetPath on first use and swapped by Reload.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed partial class CMailTemplate : ConfigBase<CMailTemplate, CMailTemplateCfg, int>, IConfig<CMailTemplateCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MailTemplate.bytes";
        public const string FileName = "MailTemplate.bytes";
        private static CMailTemplate sInstance;
        /// <summary>
        /// Declared count from field 1. It only sizes the map and may not match the static Count.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CMailTemplateCfg> Configs { get; }
    }
    public sealed partial class CMailTemplate : ConfigBase<CMailTemplate, CMailTemplateCfg, int>, IConfig<CMailTemplateCfg, int>
    {
        public CMailTemplate(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CMailTemplateCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // The map is replaced only while empty, so a count read after entries
                        // keeps them. CfgCount 40 read first yields capacity 40.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CMailTemplateCfg>(CfgCount);
                        }

                        continue;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // An entry missing field 1 goes under key 0, and one missing field 2
                            // stores null.
                            int key = default;
                            CMailTemplateCfg value = default;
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
                                            value = new CMailTemplateCfg(reader);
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

                            // A second entry with the same key makes Dictionary.Add throw
                            // ArgumentException.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        continue;
                    }
                    default:
                    {
                        // Unknown top-level fields are skipped, so extra data does not break
                        // loading.
                        reader.SkipLastField();
                        continue;
                    }
                }
            }

            Configs = configs;
        }

        public static CMailTemplate Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when the template ID is absent.
        /// </summary>
        public static CMailTemplateCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Only later static calls see the reloaded data; earlier references keep the old instance.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
