/*
 * Loads a protobuf-encoded table of CActvCraftingOtherRewardCfg rows and two int-keyed side
 * tables, and exposes them through a lazily created static instance. Field 1 presizes the row
 * dictionary, and field 2 entries pair an int key with a row. Field 3 entries pair an int key with
 * a CListInt32InnerMessage, while field 4 entries pair two plain ints. Any other field is skipped.
 * I, Count and ContainsKey go through Instance, so the first call loads the asset, and Reload
 * builds a replacement.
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
    public sealed class CActvCraftingOtherReward : ConfigBase<CActvCraftingOtherReward, CActvCraftingOtherRewardCfg, int>, IConfig<CActvCraftingOtherRewardCfg, int>, ICfgProtoBase
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvCraftingOtherReward.bytes";

        public const string FileName = "ActvCraftingOtherReward.bytes";

        private static CActvCraftingOtherReward sInstance;

        /// <summary>
        /// Comes from field 1 and is used only to size the row dictionary; it is not checked
        /// against the rows read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvCraftingOtherRewardCfg> Configs { get; }
        /// <summary>
        /// Filled from field 3 entries; an entry without a list stores null.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        /// <summary>
        /// Filled from field 4 entries. Both key and value are varints, so an entry with no value
        /// stores 0.
        /// </summary>
        public IReadOnlyDictionary<int, int> ContentIndexMaxNum { get; }

        public CActvCraftingOtherReward(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            Dictionary<int, CActvCraftingOtherRewardCfg> _configs = new Dictionary<int, CActvCraftingOtherRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> _contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, int> _contentIndexMaxNum = new Dictionary<int, int>();
            uint _tag;
            while ((_tag = reader.ReadTag()) != 0)
            {
                switch (_tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Replaces the dictionary only while it is empty, keeping any rows read
                        // before the count.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CActvCraftingOtherRewardCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // The key and value default to 0 and null when the entry omits them.
                            int _key = default;
                            CActvCraftingOtherRewardCfg _value = default;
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
                                        _value = new CActvCraftingOtherRewardCfg(reader);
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
                            // The same duplicate rule applies here: a repeated key throws.
                            _contentIndexIds.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            // Unlike the other entry kinds, the value here is a varint under tag
                            // 16 (field 2), not a nested message. For example, an entry with key 5
                            // and value 3 adds the pair 5 → 3.
                            int _key = default;
                            int _value = default;
                            uint _msgTag;
                            while ((_msgTag = reader.ReadTag()) != 0)
                            {
                                switch (_msgTag)
                                {
                                case 8:
                                    _key = reader.ReadInt32();
                                    break;
                                case 16:
                                    _value = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                            // A repeated key throws, as with the other tables.
                            _contentIndexMaxNum.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown top-level fields are skipped so the load can continue.
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
            ContentIndexIds = _contentIndexIds;
            ContentIndexMaxNum = _contentIndexMaxNum;
        }

        /// <summary>
        /// Lazily builds the instance from AssetPath on first access; the new modifier hides the
        /// base class's Instance member.
        /// </summary>
        public static new CActvCraftingOtherReward Instance => sInstance ??= CreateInstance(CActvCraftingOtherReward.AssetPath);

        /// <summary>
        /// Yields null when no row has this id.
        /// </summary>
        public static CActvCraftingOtherRewardCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvCraftingOtherRewardCfg cfg))
            {
                return null;
            }

            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Replaces the cached instance; earlier references keep the old tables.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(CActvCraftingOtherReward.AssetPath);
        }
    }
}
