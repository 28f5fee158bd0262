/*
 * Loads the AudioList table from protobuf data into a read-only map of CAudioListCfg rows keyed by
 * int ID, served through a shared instance that is built lazily. Map entries nest a key (field 1)
 * and a row message (field 2). The row's own constructor reads that inner message from the same
 * reader.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CAudioList : ConfigBase<CAudioList, CAudioListCfg, int>, IConfig<CAudioListCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/AudioList.bytes";
        public const string FileName = "AudioList.bytes";
        public CAudioList(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CAudioListCfg> configs = new Dictionary<int, CAudioListCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field 1 is the row count. It presizes the dictionary only before any row has
                    // been added, so a late count can't discard rows; 0 or below is ignored.
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            if (configs.Count == 0)
                            {
                                configs = new Dictionary<int, CAudioListCfg>(CfgCount);
                            }
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Key and row default to 0 and null, so an incomplete entry is stored
                            // under 0 or with a null row. Add throws if a key repeats.
                            int cfgKey = 0;
                            CAudioListCfg cfgValue = null;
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
                                            cfgValue = new CAudioListCfg(reader);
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
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
        }

        /// <summary>
        /// Stays null until the first access through Instance, I, Count or ContainsKey.
        /// </summary>
        private static CAudioList sInstance;
        public static CAudioList Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = CreateInstance(AssetPath);
                return sInstance;
            }
        }
        /// <summary>
        /// Returns null when typeID has no row.
        /// </summary>
        public static CAudioListCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CAudioListCfg> Configs { get; }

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
        /// Builds a fresh table and replaces the shared one; references obtained earlier keep
        /// pointing at the old rows.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
