/*
 * Loads the news table from a protobuf asset into two int-keyed maps: news rows and label lists
 * (Lables). The outer constructor reads a header count, then nested map entries whose field 1 is
 * the key and field 2 the value. CNewsCfg decodes each row's ID, three strings and a Switch flag.
 * CListInt32InnerMessage decodes each Lables value. Static lookups build Instance lazily from
 * AssetPath, and Reload rebuilds it.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    #region proto cfg

    public sealed class CNews : ConfigBase<CNews, CNewsCfg, int>, IConfig<CNewsCfg, int>, ICfgBase, ICfgProtoBase
    {
        #region paths

        public const string AssetPath = ("Assets/Res/Config/ProtoGen/News.bytes");
        public const string FileName = ("News.bytes");

        #endregion
        private static CNews sInstance;
        /// <summary>
        /// Header count from field 1. The static Count reports the entries actually in Configs
        /// instead.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CNewsCfg> Configs { get; }

        public global::System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Lables { get; }

        public CNews(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CNewsCfg> tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsCfg>();
            global::System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tempLables = new global::System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            global::System.UInt32 tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    // Pre-sizes Configs only if no row has been added yet, so a late header cannot
                    // drop rows already read.
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsCfg>(CfgCount);
                        }
                    }

                    break;
                    // Field 2 carries one Configs entry. The key defaults to 0 and the row to null
                    // when the entry leaves them out.
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            CNewsCfg _value__ = null;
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
                                            // The row constructor reads up to the nested limit;
                                            // ReadMessageEnd must follow so the entry's own loop
                                            // resumes at the right place.
                                            _value__ = new CNewsCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            // Add throws on a duplicate key, which stops the whole load.
                            tempConfigs.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                    // Field 3 carries one Lables entry with the same key and value layout as
                    // Configs.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            CListInt32InnerMessage _value__ = null;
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
                                            _value__ = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            tempLables.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                }
            }

            // Assigned only after the loop, so both maps reflect the whole stream.
            Configs = tempConfigs;
            Lables = tempLables;
        }

        public static CNews Instance
        {
            // The first access builds and caches the table; later accesses reuse it until Reload.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        public static CNewsCfg I(int typeID)
        {
            CNewsCfg m;
            // Missing ids return null instead of throwing.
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
            // Existing references to the previous instance keep the old data after this call.
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CNewsCfg : ICfgProtoBase
    {
        public int ID { get; }

        public string BIData { get; } = "";

        public string DKBigDraw { get; } = "";

        public string DKSmallDraw { get; } = "";

        public bool Switch { get; }

        /// <summary>
        /// The tags are field &lt;&lt; 3 | wire type: 8 is ID (field 1 varint), 26 BIData (field 3
        /// string), 66 DKBigDraw (field 8 string), 74 DKSmallDraw (field 9 string) and 96 Switch
        /// (field 12 varint). Other fields go to SkipLastField. Strings are interned and default to
        /// "", and Switch defaults to false.
        /// </summary>
        public CNewsCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            BIData = "";
            DKBigDraw = "";
            DKSmallDraw = "";
            Switch = false;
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
                    case 26:
                    {
                        BIData = string.Intern(reader.ReadString());
                    }

                    break;
                    case 66:
                    {
                        DKBigDraw = string.Intern(reader.ReadString());
                    }

                    break;
                    case 74:
                    {
                        DKSmallDraw = string.Intern(reader.ReadString());
                    }

                    break;
                    case 96:
                    {
                        Switch = reader.ReadBool();
                    }

                    break;
                }
            }
        }
    }

    #endregion
}
