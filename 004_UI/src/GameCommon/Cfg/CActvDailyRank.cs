/*
 * Loads a protobuf-encoded table of CActvDailyRankCfg rows plus ContentId2IDs, an int-keyed table
 * of CListInt32InnerMessage, and serves them through a lazily created static instance. Field 1
 * presizes the row dictionary. Each field 2 entry pairs an int key with a row, and each field 3
 * entry pairs an int key with a list. Other fields are skipped. I, Count and ContainsKey all read
 * through Instance, so the first call performs the load, and Reload replaces it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using GARBEZO;
using GARBEZO.Collections;
using GameCommon;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    public sealed class CActvDailyRank : ConfigBase<CActvDailyRank, CActvDailyRankCfg, int>, IConfig<CActvDailyRankCfg, int>, ICfgProtoBase
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvDailyRank.bytes";

        public const string FileName = "ActvDailyRank.bytes";

        private static CActvDailyRank sInstance;

        /// <summary>
        /// Taken from field 1 and used only as a capacity hint; it stays 0 if absent.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvDailyRankCfg> Configs { get; }
        /// <summary>
        /// Filled from field 3 entries; nothing in this constructor checks that the lists agree
        /// with the rows' ContentID or TaskID values.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentId2IDs { get; }
        public CActvDailyRank(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            Dictionary<int, CActvDailyRankCfg> _configs = new Dictionary<int, CActvDailyRankCfg>();
            Dictionary<int, CListInt32InnerMessage> _contentId2IDs = new Dictionary<int, CListInt32InnerMessage>();
            uint _tag;
            while ((_tag = reader.ReadTag()) != 0)
            {
                switch (_tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is replaced only while it is empty, so rows read before
                        // the count are not lost. A count of 0 or less keeps the default
                        // dictionary.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CActvDailyRankCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // The key defaults to 0 and the value to null when the entry omits
                            // them.
                            int _key = default;
                            CActvDailyRankCfg _value = default;
                            uint _msgTag;
                            while ((_msgTag = reader.ReadTag()) != 0)
                            {
                                switch (_msgTag)
                                {
                                case 8:
                                    _key = reader.ReadInt32();
                                    break;
                                case 18:
                                    if (reader.ReadMessageStart())
                                    {
                                        _value = new CActvDailyRankCfg(reader);
                                        // Closes the nested row's bounds so the entry's remaining
                                        // fields are read at the right level.
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                            // Add throws on a repeated key, so a duplicate id makes the whole load
                            // fail.
                            _configs.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int _key = default;
                            CListInt32InnerMessage _value = default;
                            uint _msgTag;
                            while ((_msgTag = reader.ReadTag()) != 0)
                            {
                                switch (_msgTag)
                                {
                                case 8:
                                    _key = reader.ReadInt32();
                                    break;
                                case 18:
                                    if (reader.ReadMessageStart())
                                    {
                                        _value = new CListInt32InnerMessage(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                            // A repeated key throws here too, and an entry without a list stores
                            // null.
                            _contentId2IDs.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown top-level fields are skipped.
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
            ContentId2IDs = _contentId2IDs;
        }

        /// <summary>
        /// Lazily builds the instance from AssetPath on first access; the new modifier hides the
        /// base class's Instance member.
        /// </summary>
        public static new CActvDailyRank Instance => sInstance ??= CreateInstance(CActvDailyRank.AssetPath);

        /// <summary>
        /// Yields null when no row has this id.
        /// </summary>
        public static CActvDailyRankCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvDailyRankCfg cfg))
            {
                return null;
            }

            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Code holding the previous instance keeps its old tables.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(CActvDailyRank.AssetPath);
        }
    }
}
