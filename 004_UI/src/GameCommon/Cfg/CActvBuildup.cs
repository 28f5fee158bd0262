/*
 * Loads a protobuf-encoded table of CActvBuildupCfg rows keyed by int, plus a second int-keyed
 * table of CListInt32InnerMessage values, and serves both through a lazily created static
 * instance. The constructor reads the top-level fields in a loop. Field 1 sets CfgCount and
 * presizes the row dictionary. Field 2 occurs once per row entry and field 3 once per
 * ContentIndexIds entry, while any other field is skipped. The static helpers I, Count and
 * ContainsKey all read through Instance, so whichever runs first triggers the load, and Reload
 * swaps in a freshly built instance.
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
    public sealed class CActvBuildup : ConfigBase<CActvBuildup, CActvBuildupCfg, int>, IConfig<CActvBuildupCfg, int>, ICfgProtoBase
    { 
        /// <summary>
        /// Passed to CreateInstance by both Instance and Reload, so changing it moves where every
        /// load reads from.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvBuildup.bytes";

        public const string FileName = "ActvBuildup.bytes";

        /// <summary>
        /// Stays null until the first Instance access or a Reload, and is then reused by every
        /// static helper.
        /// </summary>
        private static CActvBuildup sInstance;

        /// <summary>
        /// Taken from field 1 and left at 0 if that field is absent; nothing checks it against the
        /// number of rows actually read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvBuildupCfg> Configs { get; }
        /// <summary>
        /// Built from field 3 entries, each a nested message holding an int key (field 1) and a
        /// CListInt32InnerMessage value (field 2).
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        public CActvBuildup(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            Dictionary<int, CActvBuildupCfg> _configs = new Dictionary<int, CActvBuildupCfg>();
            Dictionary<int, CListInt32InnerMessage> _contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            uint _tag;
            // ReadTag yields 0 at the end of the input, which ends the loop. Each tag is the field
            // number times 8 plus the wire type, so 8 is field 1 as a varint, while 18 and 26 are
            // fields 2 and 3 as length-delimited data.
            while ((_tag = reader.ReadTag()) != 0)
            {
                switch (_tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is replaced only while it is still empty, so rows added
                        // by a field 2 that came before field 1 are not thrown away. For example,
                        // a CfgCount of 120 gives an initial capacity of 120, and a count of 0 or
                        // less keeps the default dictionary.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CActvBuildupCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // If the entry lacks a key field the row lands under 0, and if it
                            // lacks a value field null is stored. The inner loop ends when ReadTag
                            // reaches the end of this entry.
                            int _key = default;
                            CActvBuildupCfg _value = default;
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
                                        _value = new CActvBuildupCfg(reader);
                                        // Closes the nested value's bounds so that the next
                                        // ReadTag reads the entry's own fields again.
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same id make the whole load fail instead of one overwriting the
                            // other.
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
                            // Same duplicate rule as the rows: a repeated key throws, and a
                            // missing list is stored as null.
                            _contentIndexIds.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown fields are skipped, so data carrying extra fields still loads.
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
            ContentIndexIds = _contentIndexIds;
        }

        /// <summary>
        /// Reading this property builds the instance from AssetPath on first use; the new modifier
        /// hides the base class's Instance member.
        /// </summary>
        public static new CActvBuildup Instance => sInstance ??= CreateInstance(CActvBuildup.AssetPath);

        /// <summary>
        /// Returns null for an unknown id instead of throwing, so callers must check the result.
        /// </summary>
        public static CActvBuildupCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvBuildupCfg cfg))
            {
                return null;
            }

            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Replaces the cached instance outright; code that kept the old instance or its
        /// dictionaries keeps seeing the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(CActvBuildup.AssetPath);
        }
    }
}
