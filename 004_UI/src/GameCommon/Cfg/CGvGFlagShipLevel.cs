/*
 * Loads the GvG flagship level table from a protobuf asset and exposes its rows by integer key
 * through a lazily created static instance. The constructor reads a count, a map whose values are
 * rows parsed by CGvGFlagShipLevelCfg, and a single MaxLevel value, skipping unknown tags. I,
 * Count and ContainsKey all go through Instance, so the first call to any of them triggers the
 * load. Reload replaces the cached instance with one read afresh from the same asset.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGFlagShipLevel : ConfigBase<CGvGFlagShipLevel, CGvGFlagShipLevelCfg, int>, IConfig<CGvGFlagShipLevelCfg, int>
    {
        /// <summary>
        /// Assets/Res/Config/ProtoGen/GvGFlagShipLevel.bytes
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/GvGFlagShipLevel.bytes";

        /// <summary>
        /// GvGFlagShipLevel.bytes
        /// </summary>
        public const string FileName = "GvGFlagShipLevel.bytes";

        /// <summary>
        /// GvGFlagShipLevelCfg Array Count
        /// </summary>
        public int CfgCount				{get;}

        /// <summary>
        /// Holds one entry per map entry in the data. Each key can appear only once, because a
        /// repeated key makes the constructor throw.
        /// </summary>
        public IReadOnlyDictionary<int, CGvGFlagShipLevelCfg> Configs				{get;}

        /// <summary>
        /// 旗舰总等级
        /// </summary>
        public int MaxLevel				{get;}

        private static CGvGFlagShipLevel sInstance;
        /// <summary>
        /// The first access calls the inherited CreateInstance with AssetPath and caches the
        /// result. Later accesses return that same object until Reload assigns a new one.
        /// </summary>
        public static CGvGFlagShipLevel Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// 注意，该方法线上禁止使用，因为找不到只会返回null
        /// </summary>
        public static CGvGFlagShipLevelCfg I(int typeID)
        {
            // Returns null for a missing key instead of throwing, so callers must test the result
            // or call ContainsKey first.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// Counts the entries actually parsed, which can differ from CfgCount, the count stored in
        /// the data.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Swaps in a newly loaded instance. Code still holding the previous Instance or its
            // Configs keeps seeing the old data.
            sInstance = CreateInstance(AssetPath);
        }
        
        public CGvGFlagShipLevel(CodedInputStream reader)
        {
            CfgCount = 0;
            var Configs_dict = new Dictionary<int, CGvGFlagShipLevelCfg>();
            MaxLevel = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (8):
                    {
                        CfgCount = reader.ReadInt32();
                        // The count serves only as a capacity hint. If it arrives before any
                        // entry, the dictionary is recreated with that capacity, e.g. CfgCount 50
                        // reserves room for 50 rows. If entries were already added, the existing
                        // dictionary is kept so none are lost.
                        if (CfgCount > 0 && Configs_dict.Count == 0)
                        {
                            Configs_dict = new Dictionary<int, CGvGFlagShipLevelCfg>(CfgCount);
                        }
                        break;
                    }
                    case (18):
                    {
                        // Tag 18 is field 2, and each occurrence carries one map entry message.
                        // Inside it, tag 8 holds the key and tag 18 holds the row message,
                        // following protobuf's map encoding.
                        if (reader.ReadMessageStart())
                        {
                            int dict_key = 0;
                            CGvGFlagShipLevelCfg dict_value = null;
                            uint dict_tag;
                            while ((dict_tag = reader.ReadTag()) != 0)
                            {
                                switch (dict_tag)
                                {
                                    case (8):
                                    {
                                        dict_key = reader.ReadInt32();
                                        break;
                                    }
                                    case (18):
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor reads its fields from the same
                                            // reader until its own tag loop ends inside this
                                            // value.
                                            dict_value = new CGvGFlagShipLevelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // An entry without a key is stored under 0, and one without a value is
                            // stored as null. A key seen twice makes Dictionary.Add throw, so the
                            // whole table fails to load.
                            Configs_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    /// <summary>
                    /// 旗舰总等级
                    /// </summary>
                    case (24):
                    {
                        // Tag 24 is field 3 as a varint. It stays 0 when absent and is stored as
                        // read, not derived from the rows.
                        this.MaxLevel = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            Configs = Configs_dict;
        }
    }
}
