/*
 * Loads a protobuf-encoded table of secret-shop bubble rows keyed by integer ID, plus a second map
 * from an integer key to an integer list, and serves them through a lazily created shared
 * instance. The outer constructor walks the top-level fields. For each row entry it reads a key
 * and hands the nested bytes to CSecretShopBubbleCfg's constructor, which reads its own fields
 * from the same stream. Every static lookup goes through Instance, so the first one triggers
 * loading from AssetPath, and Reload swaps in a freshly loaded copy.
 */
#pragma warning disable
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;
using ClientOnly = GARBEZO.Google.Protobuf.ClientOnlyAttribute;


using GameCommon.Pool;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 秘密商店时的气泡
    /// </summary>
    public sealed class CSecretShopBubble : ConfigBase<CSecretShopBubble, CSecretShopBubbleCfg, int>, IConfig<CSecretShopBubbleCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/SecretShopBubble.bytes";
        public const string FileName = "SecretShopBubble.bytes";
        
        /// <summary>
        /// Row count written in the data as field 1; it only presizes the dictionary and is not
        /// compared with the entries actually read, so Count can differ from it.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CSecretShopBubbleCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ShowModeIDs { get; }

        public CSecretShopBubble(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CSecretShopBubbleCfg> tempconfigs = new Dictionary<int, CSecretShopBubbleCfg>();
            Dictionary<int, CListInt32InnerMessage> tempShowModeIDs = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tags follow the protobuf rule (field number << 3) | wire type, so 8 is field 1
                // as a varint and 18 and 26 are fields 2 and 3 as length-delimited data.
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is rebuilt with capacity only while still empty, so a
                        // count arriving after some entries keeps them; a count of 40 read first
                        // gives a 40-slot dictionary.
                        if (CfgCount > 0 && tempconfigs.Count == 0)
                        {
                            tempconfigs = new Dictionary<int, CSecretShopBubbleCfg>(CfgCount);
                        }

                        break;

                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Each map entry is a small message with the key as field 1 and the
                            // row as field 2; an absent key stays 0 and an absent row is stored as
                            // null.
                            int key = 0;
                            CSecretShopBubbleCfg value = null;
                            uint tagMap;
                            while ((tagMap = reader.ReadTag()) != 0)
                            {
                                switch (tagMap)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CSecretShopBubbleCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same ID abort the whole load.
                            tempconfigs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage value = null;
                            uint tagMap;
                            while ((tagMap = reader.ReadTag()) != 0)
                            {
                                switch (tagMap)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tempShowModeIDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = tempconfigs;
            ShowModeIDs = tempShowModeIDs;
        }

        public static CSecretShopBubble Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CSecretShopBubbleCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Later reads through Instance see the new load, while objects already taken from the old
        /// instance keep their old data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);

        private static CSecretShopBubble sInstance;
    }

    /// <summary>
    /// 秘密商店时的气泡
    /// </summary>
    public sealed class CSecretShopBubbleCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int ShowMode { get; }

        public CSecretShopBubbleCfg(CodedInputStream reader)
        {
            // Both fields stay 0 when their tag is missing; tag 8 is field 1 and tag 16 is field
            // 2, both varints, and any other field is skipped.
            ID = default;
            ShowMode = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ShowMode = reader.ReadInt32();
                        break;
                        default:
                            reader.SkipLastField();
                            break;
                }
            }
        }

        string mDesc;
        /// <summary>
        /// Builds a text key from the row ID, for example ID 7 gives TXT_SecretShopBubble_Desc_7,
        /// passes it through CfgHelper.CheckAndConvertCfgTxtToEmpty and caches the result, so the
        /// lookup reruns only while mDesc is null.
        /// </summary>
        public string Desc => mDesc == null ? (mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_SecretShopBubble_Desc_{ID}"))) : mDesc;

    }
}
