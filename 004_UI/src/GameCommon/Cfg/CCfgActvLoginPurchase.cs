using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One purchase pack row; field 2 is not read and is skipped.
    /// </summary>
    public sealed class CActvLoginPurchaseCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int Pack { get; }
        public int Group { get; }

        /// <summary>
        /// Fields left out of the message stay 0, which is protobuf's encoding of an unset default.
        /// </summary>
        public CActvLoginPurchaseCfg(CodedInputStream reader)
        {
            ID = 0;
            Pack = 0;
            Group = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0: ID = reader.ReadInt32(); break;
                    case (3 << 3) | 0: Pack = reader.ReadInt32(); break;
                    case (4 << 3) | 0: Group = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
    }

    /// <summary>
    /// The purchase pack table keyed by ID, decoded from its bundled asset.
    /// </summary>
    public sealed class CActvLoginPurchase :
        ConfigBase<CActvLoginPurchase, CActvLoginPurchaseCfg, int>, IConfig<CActvLoginPurchaseCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvLoginPurchase.bytes";
        public const string FileName = "ActvLoginPurchase.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvLoginPurchaseCfg> Configs { get; }
        /// <summary>
        /// Duplicate entry keys make Dictionary.Add throw, which fails the whole load.
        /// </summary>
        public CActvLoginPurchase(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvLoginPurchaseCfg> configs = new Dictionary<int, CActvLoginPurchaseCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            CfgCount = reader.ReadInt32();
                            // The capacity hint is applied only before any row is added, so rows
                            // read earlier are never lost.
                            if (CfgCount > 0 && configs.Count == 0)
                                configs = new Dictionary<int, CActvLoginPurchaseCfg>(CfgCount);
                        }
                        break;
                    case (2 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // An entry without a key field is stored under key 0.
                                int key = 0;
                                CActvLoginPurchaseCfg value = null;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case (1 << 3) | 0: key = reader.ReadInt32(); break;
                                        case (2 << 3) | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CActvLoginPurchaseCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                configs.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
            Configs = configs;
        }

        static CActvLoginPurchase sInstance;
        /// <summary>
        /// Loaded on first use without locking; Reload swaps in a fresh decode.
        /// </summary>
        public static CActvLoginPurchase Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Gives null rather than throwing when the ID is absent.
        /// </summary>
        public static CActvLoginPurchaseCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
