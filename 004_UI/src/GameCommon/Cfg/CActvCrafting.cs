/*
 * Loads a protobuf-encoded, int-keyed table of CActvCraftingCfg rows plus a flat list of ints,
 * AllCraftItemIDs, and exposes them through a lazily created static instance. Field 1 presizes the
 * row dictionary and each field 2 entry adds one row. Each field 3 is a packed run of int32 values
 * appended to the list, and other fields are skipped. The static helpers I, Count and ContainsKey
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
    public sealed class CActvCrafting : ConfigBase<CActvCrafting, CActvCraftingCfg, int>, IConfig<CActvCraftingCfg, int>, ICfgProtoBase
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvCrafting.bytes";

        public const string FileName = "ActvCrafting.bytes";

        private static CActvCrafting sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvCraftingCfg> Configs { get; }
        /// <summary>
        /// Holds the values of every field 3 run in stream order; duplicates are not removed.
        /// </summary>
        public IReadOnlyList<int> AllCraftItemIDs { get; }

        public CActvCrafting(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            Dictionary<int, CActvCraftingCfg> _configs = new Dictionary<int, CActvCraftingCfg>();
            // The list is borrowed from ListPool, and its handle is disposed when the constructor
            // returns, which is why the contents are copied into an array at the end.
            using var _allCraftItemIDsPooled = GameCommon.Pool.ListPool<int>.Get(out var _allCraftItemIDs);
            uint _tag;
            while ((_tag = reader.ReadTag()) != 0)
            {
                switch (_tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizes only while the dictionary is still empty, so rows added before
                        // the count are kept.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CActvCraftingCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int _key = default;
                            CActvCraftingCfg _value = default;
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
                                        _value = new CActvCraftingCfg(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                            // A repeated key makes Add throw; a missing key stores the row under
                            // 0, and a missing value stores null.
                            _configs.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            // Packed encoding: int32 values are read until the bounds set by
                            // ReadMessageStart are reached, so an empty run adds nothing. Values
                            // sent unpacked under tag 24 fall through to the default case and are
                            // skipped.
                            while (!reader.ReachedLimit)
                            {
                                int _key = reader.ReadInt32();
                                _allCraftItemIDs.Add(_key);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
            // Copies the list into an array before the pooled list goes back.
            AllCraftItemIDs = _allCraftItemIDs.ToArray();
        }

        /// <summary>
        /// Lazily builds the instance from AssetPath; the new modifier hides the base class's
        /// Instance member.
        /// </summary>
        public static new CActvCrafting Instance => sInstance ??= CreateInstance(CActvCrafting.AssetPath);

        /// <summary>
        /// Yields null for an unknown id.
        /// </summary>
        public static CActvCraftingCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvCraftingCfg cfg))
            {
                return null;
            }

            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            sInstance = CreateInstance(CActvCrafting.AssetPath);
        }
    }
}
