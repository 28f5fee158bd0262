/*
 * Decodes the research stage table from protobuf bytes into an int-keyed row lookup kept in a
 * static instance. The table constructor reads an optional count hint and the row entries, and
 * hands the reader to the row constructor for each row's nested message. Each row reads int and
 * 64-bit fields, one float and one packed int list. Static lookups go through Instance, which
 * loads the table on first use, and Reload replaces it.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CKVKResearchStageInfo : ConfigBase<CKVKResearchStageInfo, CKVKResearchStageInfoCfg, int>, IConfig<CKVKResearchStageInfoCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKResearchStageInfo.bytes";
        public const string FileName = "KVKResearchStageInfo.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKResearchStageInfoCfg> Configs { get; }
        /// <summary>
        /// Only field 1 (the count) and field 2 (entries, tag 18) are read; this table has no
        /// second map, so any other top-level field is skipped.
        /// </summary>
        public CKVKResearchStageInfo(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var tempConfigs = new Dictionary<int, CKVKResearchStageInfoCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is sized in advance only when the count comes before every
                    // row.
                    if (CfgCount > 0 && tempConfigs.Count == 0) { tempConfigs = new Dictionary<int, CKVKResearchStageInfoCfg>(CfgCount); }
                    break;
                }
                case 18:
                {
                    if (reader.ReadMessageStart())
                    {
                        int Key = default;
                        CKVKResearchStageInfoCfg Value = default;
                        uint tag1;
                        while ((tag1 = reader.ReadTag()) != 0)
                        switch (tag1)
                        {
                            case 8:
                            {
                                Key = reader.ReadInt32();
                                break;
                            }
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    Value = new CKVKResearchStageInfoCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        // A missing key stores the row under 0, a missing value stores null, and a
                        // repeated key throws.
                        tempConfigs.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                default: reader.SkipLastField(); break;
            }
            Configs = tempConfigs;
        }
        private static CKVKResearchStageInfo sInstance;
        public static CKVKResearchStageInfo Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CKVKResearchStageInfoCfg I(int typeID)
        {
            // Null for an unknown ID and for an entry stored without a row.
            return !Instance.Configs.TryGetValue(typeID, out var cfg) ? null : cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    public sealed class CKVKResearchStageInfoCfg : ICfgProtoBase
    {
        public int ID { get; }
        public long StartTime1 { get; }
        public long StartTime2 { get; }
        public long StartTime3 { get; }
        public int ResourceID { get; }
        public int BindItem { get; }
        public float ProductionSpeed { get; }
        public int StorageCap { get; }
        public int BeginNum { get; }
        public IReadOnlyList<int> TopResource { get; }
        /// <summary>
        /// The reader must already be inside the row's nested message; ReadTag returning 0 marks
        /// where that message ends.
        /// </summary>
        public CKVKResearchStageInfoCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            StartTime1 = default;
            StartTime2 = default;
            StartTime3 = default;
            ResourceID = default;
            BindItem = default;
            ProductionSpeed = default;
            StorageCap = default;
            BeginNum = default;
            var ___TopResource = ListPool<int>.Get(out var tempTopResource);
            try
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // Tags 16, 24 and 32 are fields 2, 3 and 4, read as 64-bit varints, so
                        // values outside the int range still fit.
                        StartTime1 = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        StartTime2 = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        StartTime3 = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        ResourceID = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        BindItem = reader.ReadInt32();
                        break;
                    }
                    case 61:
                    {
                        // Tag 61 is field 7 with wire type 5 (7 × 8 + 5 = 61), a fixed four-byte
                        // float; the same field sent with any other wire type would not match here
                        // and would be skipped.
                        ProductionSpeed = reader.ReadFloat();
                        break;
                    }
                    case 64:
                    {
                        StorageCap = reader.ReadInt32();
                        break;
                    }
                    case 72:
                    {
                        BeginNum = reader.ReadInt32();
                        break;
                    }
                    case 82:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Field 10 is a packed int list, read until the block's limit.
                            while (!reader.ReachedLimit)
                            {
                                var temp = reader.ReadInt32();
                                tempTopResource.Add(temp);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
                // Copied into an array before the pooled list is disposed in finally.
                TopResource = tempTopResource.ToArray();
            }
            finally
            {
                ((System.IDisposable)___TopResource).Dispose();
            }
        }
    }
}
