using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    #region proto cfg

    public sealed class CNewsMaster : ConfigBase<CNewsMaster, CNewsMasterCfg, int>, IConfig<CNewsMasterCfg, int>, ICfgBase, ICfgProtoBase
    {
        #region paths

        public const string AssetPath = ("Assets/Res/Config/ProtoGen/NewsMaster.bytes");
        public const string FileName = ("NewsMaster.bytes");

        #endregion
        private static CNewsMaster sInstance;
        /// <summary>
        /// Value of field 1 as read. It only sizes the dictionary and is not the count the static
        /// Count property returns.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CNewsMasterCfg> Configs { get; }

        public global::System.Collections.Generic.IReadOnlyDictionary<int, int> Days { get; }

        public CNewsMaster(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CNewsMasterCfg> tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsMasterCfg>();
            global::System.Collections.Generic.Dictionary<int, int> tempDays = new global::System.Collections.Generic.Dictionary<int, int>();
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
                        // Recreates Configs with this capacity only if it is still empty. CfgCount
                        // 0 or a negative value keeps the default dictionary.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsMasterCfg>(CfgCount);
                        }
                    }

                    break;
                    case 18:
                    {
                        // One Configs entry. Missing fields leave key 0 and a null row.
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            CNewsMasterCfg _value__ = null;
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
                                            _value__ = new CNewsMasterCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            // A repeated key makes Add throw and ends the load.
                            tempConfigs.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                    case 26:
                    {
                        // One Days entry: tag 8 is the int key and tag 16 the int value, both
                        // defaulting to 0 when absent.
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            int _value__ = 0;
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
                                    case 16:
                                    {
                                        _value__ = reader.ReadInt32();
                                    }

                                    break;
                                }
                            }

                            // Add throws on a duplicate Days key, the same as for Configs.
                            tempDays.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                }
            }

            Configs = tempConfigs;
            Days = tempDays;
        }

        public static CNewsMaster Instance
        {
            // Built on first access from AssetPath and then reused.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        public static CNewsMasterCfg I(int typeID)
        {
            CNewsMasterCfg m;
            // Returns null for an unknown id instead of throwing.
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
            // Replaces the cached table; earlier references are not updated.
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CNewsMasterCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int TriggerType { get; }

        /// <summary>
        /// Tag 8 sets ID and tag 16 sets TriggerType. Both stay 0 when absent, and any other field
        /// is skipped.
        /// </summary>
        public CNewsMasterCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            TriggerType = 0;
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
                        ID = reader.ReadInt32();
                    }

                    break;
                    case 16:
                    {
                        TriggerType = reader.ReadInt32();
                    }

                    break;
                }
            }
        }
    }

    #endregion
}
