/*
 * Loads the nation flag table from a protobuf asset into two lookups: flag rows keyed by int id,
 * and country strings mapped to int ids. The outer constructor reads a header count and then map
 * entries, each a nested message with a key and a value. CNationFlagCfgCfg decodes each row's id,
 * display key and display order, and builds a localized Name from the id on demand. Static access
 * goes through the lazily built Instance, and Reload rebuilds it from AssetPath.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    #region proto cfg

    public sealed class CNationFlagCfg : ConfigBase<CNationFlagCfg, CNationFlagCfgCfg, int>, IConfig<CNationFlagCfgCfg, int>, ICfgBase, ICfgProtoBase
    {
        #region paths

        public const string AssetPath = ("Assets/Res/Config/ProtoGen/NationFlagCfg.bytes");
        public const string FileName = ("NationFlagCfg.bytes");

        #endregion
        private static CNationFlagCfg sInstance;
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CNationFlagCfgCfg> Configs { get; }

        public global::System.Collections.Generic.IReadOnlyDictionary<string, int> Country2ID { get; }

        public CNationFlagCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CNationFlagCfgCfg> tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNationFlagCfgCfg>();
            global::System.Collections.Generic.Dictionary<string, int> tempCountry2ID = new global::System.Collections.Generic.Dictionary<string, int>();
            global::System.UInt32 tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                    {
                        // Pre-sizes Configs only while it is still empty. For example, CfgCount 30
                        // read before any row gives a dictionary with capacity 30.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNationFlagCfgCfg>(CfgCount);
                        }
                    }

                    break;
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A missing key field leaves 0, and a missing row leaves a null value
                            // stored under that key.
                            int _key__ = 0;
                            CNationFlagCfgCfg _value__ = null;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                    {
                                        _key__ = reader.ReadInt32();
                                    }

                                    break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            _value__ = new CNationFlagCfgCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            // Dictionary.Add throws on a repeated id, so a duplicate aborts
                            // construction of the whole table.
                            tempConfigs.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Country entries use a string key (tag 10 = 1 << 3 | 2) and an int
                            // value (tag 16 = 2 << 3 | 0).
                            string _key__ = "";
                            int _value__ = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 10:
                                    {
                                        // Interned so equal country strings across entries share
                                        // one instance.
                                        _key__ = string.Intern(reader.ReadString());
                                    }

                                    break;
                                    case 16:
                                    {
                                        _value__ = reader.ReadInt32();
                                    }

                                    break;
                                }
                            }

                            // A repeated country string throws here, just as a repeated id does in
                            // Configs.
                            tempCountry2ID.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                }
            }

            Configs = tempConfigs;
            Country2ID = tempCountry2ID;
        }

        public static CNationFlagCfg Instance
        {
            // Lazily built and cached; every static member below reads through this property.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        public static CNationFlagCfgCfg I(int typeID)
        {
            CNationFlagCfgCfg m;
            // Returns null when the id is absent instead of throwing.
            if (!Instance.Configs.TryGetValue(typeID, out m))
            {
                return null;
            }

            return m;
        }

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


        public static void Reload()
        {
            // Rebuilds from AssetPath. Objects fetched before the call keep the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CNationFlagCfgCfg : ICfgProtoBase
    {
        public int Id { get; }

        [global::GARBEZO.Google.Protobuf.ClientOnlyAttribute]
        public string DisplayKey { get; } = "";

        [global::GARBEZO.Google.Protobuf.ClientOnlyAttribute]
        public int DisplayOrder { get; }

        /// <summary>
        /// Tags decode as 8 for Id, 18 for DisplayKey (a length-delimited string) and 24 for
        /// DisplayOrder. Fields not present keep "" or 0, and any other tag is skipped.
        /// </summary>
        public CNationFlagCfgCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            Id = 0;
            DisplayKey = "";
            DisplayOrder = 0;
            global::System.UInt32 tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                    {
                        Id = reader.ReadInt32();
                    }

                    break;
                    case 18:
                    {
                        DisplayKey = string.Intern(reader.ReadString());
                    }

                    break;
                    case 24:
                    {
                        DisplayOrder = reader.ReadInt32();
                    }

                    break;
                }
            }
        }

        private string mName;
        /// <summary>
        /// 多语言名
        /// </summary>
        public string Name
        {
            get
            {
                // Cached after the first read. With Id 12 the key is TXT_NationFlagCfg_Name_12,
                // passed through CfgHelper before it is stored.
                if (mName == null)
                {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_NationFlagCfg_Name_{0}", Id)));
                }

                return mName;
            }
        }

    }

    #endregion
}
