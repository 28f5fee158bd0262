/*
 * Loads the activity mail table from a protobuf-encoded asset and exposes it as a lazily created
 * singleton. The CActvMail constructor reads a record count, a map of int keys to CActvMailCfg
 * rows, two maps of int keys to int-to-int dictionaries and one map of int keys to int lists; each
 * row is parsed by the CActvMailCfg constructor from the same reader. The static helpers I, Count
 * and ContainsKey go through Instance, so whichever runs first triggers the load, and Reload
 * rebuilds the table from the same asset.
 */
using System.Collections.Generic;
using GARBEZO.Collections;
using GARBEZO.Google.Protobuf;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// All lookups are read-only to callers and fixed once the constructor returns; new data
    /// requires a new instance.
    /// </summary>
    public sealed class CActvMail : ConfigBase<CActvMail, CActvMailCfg, int>, IConfig<CActvMailCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// Reads top-level tags until ReadTag returns 0. A tag is the field number times 8 plus the
        /// wire type, so 8 is field 1 as a varint and 18, 26, 34 and 42 are fields 2 to 5 as
        /// length-delimited map entries; any other tag is skipped.
        /// </summary>
        public CActvMail(CodedInputStream reader)
        {
            CfgCount = 0;
            // Filled as locals and assigned to the properties after the loop, so the properties
            // are never exposed half-filled.
            var configs = new Dictionary<int, CActvMailCfg>();
            var contentDay2MailID = new Dictionary<int, CDictInt32Int32InnerMessage>();
            var contentDay2ID = new Dictionary<int, CDictInt32Int32InnerMessage>();
            var content2DayList = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Field 1 presizes the rows dictionary only while it is empty, so rows
                        // read before the count are kept; a count of 30 read first gives capacity
                        // 30.
                        if(CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvMailCfg>(CfgCount);
                        }
                        break;
                    }
                    // Each map entry holds sub-field 1 (tag 8) as the int key and sub-field 2 (tag
                    // 18) as the nested message; a missing key stays 0 and a missing row stays
                    // null, and the pair is added either way.
                    case 18:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CActvMailCfg value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CActvMailCfg(reader);
                                            reader.ReadMessageEnd();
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
                            // Dictionary.Add throws ArgumentException on a repeated key, so a
                            // duplicate in the asset fails the whole load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    // Fields 3 and 4 use the same entry shape with a CDictInt32Int32InnerMessage
                    // value, filling ContentDay2MailID and ContentDay2ID respectively; field 5
                    // below uses a CListInt32InnerMessage value for Content2DayList.
                    case 26:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CDictInt32Int32InnerMessage value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd();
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
                            contentDay2MailID.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 34:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CDictInt32Int32InnerMessage value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd();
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
                            contentDay2ID.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 42:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CListInt32InnerMessage value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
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
                            content2DayList.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    // Unknown top-level fields are skipped whole.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            Configs = configs;
            ContentDay2MailID = contentDay2MailID;
            ContentDay2ID = contentDay2ID;
            Content2DayList = content2DayList;
        }

        /// <summary>
        /// Last value of field 1, or 0 if absent; it is not compared with the rows read, so Count
        /// gives the actual row count.
        /// </summary>
        public int CfgCount { get; }

        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvMail.bytes";

        public const string FileName = "ActvMail.bytes";

        private static CActvMail sInstance;

        /// <summary>
        /// Built on first access through ??= and cached until Reload replaces it.
        /// </summary>
        public static CActvMail Instance => sInstance ??= ConfigBase<CActvMail, CActvMailCfg, int>.CreateInstance(AssetPath);

        /// <summary>
        /// Returns the row for typeID, or null if the table has no such key.
        /// </summary>
        public static CActvMailCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public IReadOnlyDictionary<int, CActvMailCfg> Configs { get; }

        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// Read straight from fields 3 to 5; the constructor does not build them from Configs or
        /// check them against it.
        /// </summary>
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> ContentDay2MailID { get; }

        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> ContentDay2ID { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> Content2DayList { get; }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the cached table with one freshly read from AssetPath; references to the
        /// previous instance or its rows keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = ConfigBase<CActvMail, CActvMailCfg, int>.CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One mail row; properties are getter-only and set only while parsing.
    /// </summary>
    public sealed class CActvMailCfg : ICfgProtoBase
    {
        /// <summary>
        /// Properties start at 0 or an empty string, so fields absent from the data keep those
        /// values; reading stops when ReadTag returns 0.
        /// </summary>
        public CActvMailCfg(CodedInputStream reader)
        {
            ID = 0;
            Day = 0;
            Mail = 0;
            ContentID = 0;
            DayImg = "";
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Tags 8, 16, 24 and 32 are fields 1 to 4 as varints (field number times 8); a
                    // repeated field keeps its last value.
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        Day = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        Mail = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        ContentID = reader.ReadInt32();
                        break;
                    }
                    // Tag 42 is 5 times 8 plus 2, field 5 as a length-delimited string; interning
                    // lets rows with the same text share one string.
                    case 42:
                    {
                        DayImg = string.Intern(reader.ReadString());
                        break;
                    }
                    default:
                    {
                        // Unknown fields are skipped, so extra columns in the data still load.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public int ID { get; }

        public int Day { get; }

        public int Mail { get; }

        public int ContentID { get; }

        [ClientOnly]
        public string DayImg { get; } = "";
    }

}
