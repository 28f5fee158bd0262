/*
 * Loads the news text table from a protobuf asset into int-keyed rows and an int-to-string Groups
 * map. The outer constructor reads a header count, then nested map entries that each hold a key
 * (field 1) and a value (field 2). CNewsTextCfg decodes each row's ID and Group and builds the
 * localized Des text from ID on first read. Static lookups go through Instance, which is built
 * once from AssetPath until Reload replaces it.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    #region proto cfg

    public sealed class CNewsText : ConfigBase<CNewsText, CNewsTextCfg, int>, IConfig<CNewsTextCfg, int>, ICfgBase, ICfgProtoBase
    {
        #region paths

        public const string AssetPath = ("Assets/Res/Config/ProtoGen/NewsText.bytes");
        public const string FileName = ("NewsText.bytes");

        #endregion
        private static CNewsText sInstance;
        /// <summary>
        /// Raw header count from the stream. The static Count reflects the size of Configs instead.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CNewsTextCfg> Configs { get; }

        public global::System.Collections.Generic.IReadOnlyDictionary<int, string> Groups { get; }

        public CNewsText(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CNewsTextCfg> tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsTextCfg>();
            global::System.Collections.Generic.Dictionary<int, string> tempGroups = new global::System.Collections.Generic.Dictionary<int, string>();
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
                        // Used only to pre-size Configs while it is empty. For example, 200 gives
                        // an initial capacity of 200.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsTextCfg>(CfgCount);
                        }
                    }

                    break;
                    case 18:
                    {
                        // One row entry. A missing key stays 0 and a missing row stays null.
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            CNewsTextCfg _value__ = null;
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
                                            _value__ = new CNewsTextCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            // Add throws if two entries share a key.
                            tempConfigs.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                    case 26:
                    {
                        // One Groups entry: tag 8 is the int key and tag 18 the string value,
                        // which is interned and defaults to "".
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            string _value__ = "";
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
                                        _value__ = string.Intern(reader.ReadString());
                                    }

                                    break;
                                }
                            }

                            // Add throws if a Groups key repeats.
                            tempGroups.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                }
            }

            Configs = tempConfigs;
            Groups = tempGroups;
        }

        public static CNewsText Instance
        {
            // Lazily built and cached, then reused by I, Count and ContainsKey.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        public static CNewsTextCfg I(int typeID)
        {
            CNewsTextCfg m;
            // Returns null when the id is absent.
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
            // Swaps in a new table; objects obtained before this call are unchanged.
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CNewsTextCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int Group { get; }

        /// <summary>
        /// Tag 8 is ID and tag 16 is Group; any field not sent stays 0.
        /// </summary>
        public CNewsTextCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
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
                        Group = reader.ReadInt32();
                    }

                    break;
                }
            }
        }

        private string mDes;
        /// <summary>
        /// 多语言id
        /// </summary>
        public string Des
        {
            get
            {
                // Computed once per row and cached. With ID 3 the key is TXT_NewsText_Des_3, which
                // goes through CfgHelper before it is stored.
                if (mDes == null)
                {
                    mDes = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_NewsText_Des_{0}", ID)));
                }

                return mDes;
            }
        }

    }

    #endregion
}
