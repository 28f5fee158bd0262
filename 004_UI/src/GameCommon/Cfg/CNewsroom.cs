/*
 * Loads the newsroom table from a protobuf asset into int-keyed rows and a HeadlineLable2Ids map
 * from int to CListInt32InnerMessage. The outer constructor reads a header count and nested map
 * entries with the key in field 1 and the value in field 2. Each CNewsroomCfg row holds an ID plus
 * its own AppointLablesNum map, decoded from nested entries the same way. The static members reach
 * the data through a lazily cached Instance that Reload rebuilds from AssetPath.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    #region proto cfg

    /// <summary>
    /// 新闻广播室
    /// </summary>
    public sealed class CNewsroom : ConfigBase<CNewsroom, CNewsroomCfg, int>, IConfig<CNewsroomCfg, int>, ICfgBase, ICfgProtoBase
    {
        #region paths

        public const string AssetPath = ("Assets/Res/Config/ProtoGen/Newsroom.bytes");
        public const string FileName = ("Newsroom.bytes");

        #endregion
        private static CNewsroom sInstance;
        /// <summary>
        /// Header count from field 1. It sizes Configs but is not what the static Count returns.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CNewsroomCfg> Configs { get; }

        public global::System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> HeadlineLable2Ids { get; }

        public CNewsroom(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CNewsroomCfg> tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsroomCfg>();
            global::System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tempHeadlineLable2Ids = new global::System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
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
                        // Pre-sizes Configs only while it is still empty, so rows read earlier are
                        // kept.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new global::System.Collections.Generic.Dictionary<int, CNewsroomCfg>(CfgCount);
                        }
                    }

                    break;
                    case 18:
                    {
                        // One row entry: tag 8 is the key and tag 18 the nested row. When left
                        // out, they default to 0 and null.
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            CNewsroomCfg _value__ = null;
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
                                            // Reads up to the nested limit; ReadMessageEnd then
                                            // returns control to the entry's loop.
                                            _value__ = new CNewsroomCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            // A duplicate row key makes Add throw and ends the load.
                            tempConfigs.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                    case 26:
                    {
                        // One HeadlineLable2Ids entry, laid out the same as a row entry, with the
                        // value decoded by CListInt32InnerMessage.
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

                            // Add throws on a repeated key here as well.
                            tempHeadlineLable2Ids.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                }
            }

            Configs = tempConfigs;
            HeadlineLable2Ids = tempHeadlineLable2Ids;
        }

        public static CNewsroom Instance
        {
            // The first access builds from AssetPath and caches the result; later accesses reuse
            // it.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        public static CNewsroomCfg I(int typeID)
        {
            CNewsroomCfg m;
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
            // Replaces the cached instance; earlier references still see the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 新闻广播室
    /// </summary>
    public sealed class CNewsroomCfg : ICfgProtoBase
    {
        public int ID { get; }

        public global::System.Collections.Generic.IReadOnlyDictionary<int, int> AppointLablesNum { get; }

        /// <summary>
        /// Reads tag 8 as ID and tag 50 (field 6, 6 &lt;&lt; 3 | 2) as one AppointLablesNum entry.
        /// Any other field is skipped.
        /// </summary>
        public CNewsroomCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            global::System.Collections.Generic.Dictionary<int, int> tempAppointLablesNum = new global::System.Collections.Generic.Dictionary<int, int>();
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
                    // Each occurrence of tag 50 is one key and value pair. For example, two
                    // entries (1, 3) and (2, 5) give a map holding 1 -> 3 and 2 -> 5.
                    case 50:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            int _value__ = 0;
                            // This inner loop reuses tag and stops when ReadTag returns 0 at the
                            // end of the entry. The outer loop then reads its next tag afresh.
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

                            // A repeated key within one row makes Add throw and aborts the row,
                            // and with it the table load.
                            tempAppointLablesNum.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                }
            }

            // Published only after all fields are read, so the map covers every entry in the row.
            AppointLablesNum = tempAppointLablesNum;
        }
    }

    #endregion
}
