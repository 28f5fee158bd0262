/*
 * Builds a read-only dictionary of CActvGroupCfg rows from a protobuf-encoded config stream,
 * reached through a static, lazily created instance. The outer constructor reads a count and map
 * entries whose nested row messages are parsed by CActvGroupCfg. Rows combine an id, a flag, an
 * order number and several string fields that are interned on read, plus a lazily resolved text
 * key. Unknown fields at both levels are skipped.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using pb = GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
	/// <summary>
	/// Only Configs is kept from the stream; the count just sizes the dictionary.
	/// </summary>
	public sealed class CActvGroup : ConfigBase<CActvGroup, CActvGroupCfg, int>, IConfig<CActvGroupCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvGroup.bytes";
        public const string FileName = "ActvGroup.bytes";

        private static CActvGroup sInstance = null;

        public       int                             CfgCount { get; }
        public       IReadOnlyDictionary<int, CActvGroupCfg> Configs  { get; }

        public CActvGroup(CodedInputStream reader)
        {
            CfgCount         = 0;
            Dictionary<int, CActvGroupCfg> configs = new Dictionary<int, CActvGroupCfg>();
            // Loops until ReadTag returns 0 at the end of input.
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        CfgCount = reader.ReadInt32();
                        // A count that arrives after the first entry, or is zero or below, does
                        // not replace the dictionary.
                        if (CfgCount > 0 && configs.Count == 0) {
                            configs = new Dictionary<int, CActvGroupCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            // Key defaults to 0 and the row to null when the entry omits them.
                            int    configs_key   = 0;
                            CActvGroupCfg configs_value = null;
                            while (reader.ReadTag() is var tag2 && tag2 != 0) {
                                switch (tag2) {
                                    case 8: {
                                        configs_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            configs_value = new CActvGroupCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Repeated keys make Add throw and stop the load.
                            configs.Add(configs_key, configs_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
        }

        /// <summary>
        /// Loaded once on first access; Reload is the only path that replaces it.
        /// </summary>
        public static CActvGroup Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// Returns null when the id is missing.
        /// </summary>
        public static CActvGroupCfg I(int typeID) {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }

        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// Strings default to "" both by initializer and in the constructor, so none of them is null
    /// when its field is absent.
    /// </summary>
    public sealed class CActvGroupCfg : ICfgProtoBase {
        public int    ID                 { get; }
        [ClientOnly]
        public bool   Calendar           { get; }
        [ClientOnly]
        public string MainEntranceIcon   { get; } = "";
        [ClientOnly]
        public int    Order              { get; }
        [ClientOnly]
        public string TopFrame           { get; } = "";
        [ClientOnly]
        public string BottomFrame        { get; } = "";
        [ClientOnly]
        public string ExitBtn            { get; } = "";
        [ClientOnly]
        public string LightTab           { get; } = "";
        [ClientOnly]
        public string DarkTab            { get; } = "";
        [ClientOnly]
        public string BgMask             { get; } = "";

        /// <summary>
        /// Tag 16 is field 2 as a varint bool; tag 34 is field 4 as a length-delimited string, so
        /// no field 3 is read and a tag 24 would be skipped.
        /// </summary>
        public CActvGroupCfg(CodedInputStream reader)
        {
            ID               = 0;
            Calendar         = false;
            MainEntranceIcon = "";
            Order            = 0;
            TopFrame         = "";
            BottomFrame      = "";
            ExitBtn          = "";
            LightTab         = "";
            DarkTab          = "";
            BgMask           = "";
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16: {
                        Calendar = reader.ReadBool();
                        break;
                    }
                    case 34: {
                        // string.Intern makes equal names across rows share one instance.
                        MainEntranceIcon = string.Intern(reader.ReadString());
                        break;
                    }
                    // Tag 40 is field 5, a varint; tags 50 through 90 are fields 6 to 11, all
                    // strings.
                    case 40: {
                        Order = reader.ReadInt32();
                        break;
                    }
                    case 50: {
                        TopFrame = string.Intern(reader.ReadString());
                        break;
                    }
                    case 58: {
                        BottomFrame = string.Intern(reader.ReadString());
                        break;
                    }
                    case 66: {
                        ExitBtn = string.Intern(reader.ReadString());
                        break;
                    }
                    case 74: {
                        LightTab = string.Intern(reader.ReadString());
                        break;
                    }
                    case 82: {
                        DarkTab = string.Intern(reader.ReadString());
                        break;
                    }
                    case 90: {
                        BgMask = string.Intern(reader.ReadString());
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        private string mMainEntranceName = null;

        /// <summary>
        /// Resolves an interned key such as "TXT_ActvGroup_MainEntranceName_12" for ID 12 through
        /// CfgHelper on first read and caches any non-null result.
        /// </summary>
        public string MainEntranceName => mMainEntranceName ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvGroup_MainEntranceName_{ID}"));
    }
}
