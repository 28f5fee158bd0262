/*
 * Loads a protobuf-encoded table of CActvCraftingRewardCfg rows plus two int-keyed tables of
 * CListInt32InnerMessage, and serves them through a lazily created static instance. Field 1
 * presizes the row dictionary, and each field 2 entry adds one row. Each field 3 entry adds to
 * ContentIndexIds and each field 4 entry to ContentIndexWeighs. All three entry kinds share the
 * same layout: an int key in field 1 and a nested message in field 2. I, Count and ContainsKey
 * read through Instance, and Reload rebuilds it.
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
    public sealed class CActvCraftingReward : ConfigBase<CActvCraftingReward, CActvCraftingRewardCfg, int>, IConfig<CActvCraftingRewardCfg, int>, ICfgProtoBase
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvCraftingReward.bytes";

        public const string FileName = "ActvCraftingReward.bytes";

        private static CActvCraftingReward sInstance;

        /// <summary>
        /// Read from field 1 and used only to size the row dictionary.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvCraftingRewardCfg> Configs { get; }
        /// <summary>
        /// Filled from field 3 entries, with one list per key.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        /// <summary>
        /// Filled from field 4 entries. Nothing in this constructor checks that its keys or list
        /// lengths match ContentIndexIds.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexWeighs { get; }

        public CActvCraftingReward(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            Dictionary<int, CActvCraftingRewardCfg> _configs = new Dictionary<int, CActvCraftingRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> _contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, CListInt32InnerMessage> _contentIndexWeighs = new Dictionary<int, CListInt32InnerMessage>();
            uint _tag;
            while ((_tag = reader.ReadTag()) != 0)
            {
                switch (_tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizes only while the dictionary is empty, so rows that arrived before
                        // the count stay. For example, a count of 40 gives a capacity of 40, while
                        // 0 keeps the default.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CActvCraftingRewardCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // A missing key defaults to 0 and a missing value to null.
                            int _key = default;
                            CActvCraftingRewardCfg _value = default;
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
                                        _value = new CActvCraftingRewardCfg(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                            // Add throws on a repeated key, so a duplicate id fails the whole
                            // load.
                            _configs.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 3 entries are parsed exactly like field 4 entries; only the target
                    // dictionary differs.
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
                            // A repeated key throws here as well.
                            _contentIndexIds.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 4 entries are parsed the same way and stored in ContentIndexWeighs.
                    case 34:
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
                            // A repeated key throws, and a missing list is stored as null.
                            _contentIndexWeighs.Add(_key,_value);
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
            ContentIndexIds = _contentIndexIds;
            ContentIndexWeighs = _contentIndexWeighs;
        }

        /// <summary>
        /// Lazily builds the instance from AssetPath; the new modifier hides the base class's
        /// Instance member.
        /// </summary>
        public static new CActvCraftingReward Instance => sInstance ??= CreateInstance(CActvCraftingReward.AssetPath);

        /// <summary>
        /// Yields null for an unknown id.
        /// </summary>
        public static CActvCraftingRewardCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvCraftingRewardCfg cfg))
            {
                return null;
            }

            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Earlier references to the old instance keep their old tables.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(CActvCraftingReward.AssetPath);
        }
    }
}
