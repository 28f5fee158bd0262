/*
 * Loads a protobuf-encoded, int-keyed table of CActvCommunityCfg rows and exposes it through a
 * lazily created static instance. Field 1 carries CfgCount, which presizes the dictionary. Each
 * field 2 is a nested entry holding an int key and a row message, and unknown fields are skipped.
 * I, Count and ContainsKey all go through Instance, so the first of them to run performs the load,
 * and Reload rebuilds it from the same asset path.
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
    public sealed class CActvCommunity : ConfigBase<CActvCommunity, CActvCommunityCfg, int>, IConfig<CActvCommunityCfg, int>, ICfgProtoBase
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvCommunity.bytes";

        public const string FileName = "ActvCommunity.bytes";

        /// <summary>
        /// Null until Instance is first read or Reload runs.
        /// </summary>
        private static CActvCommunity sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvCommunityCfg> Configs { get; }
        public CActvCommunity(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            Dictionary<int, CActvCommunityCfg> _configs = new Dictionary<int, CActvCommunityCfg>();
            uint _tag;
            while ((_tag = reader.ReadTag()) != 0)
            {
                switch (_tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizes only while nothing has been added yet, so entries that came
                        // before the count are kept; a count of 0 or less leaves the default
                        // dictionary.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CActvCommunityCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // The key defaults to 0 and the value to null when the entry omits
                            // them.
                            int _key = default;
                            CActvCommunityCfg _value = default;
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
                                        _value = new CActvCommunityCfg(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                            // Add throws on a repeated key, so one duplicated id makes the whole
                            // load fail.
                            _configs.Add(_key,_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
        }

        /// <summary>
        /// Lazily builds the instance from AssetPath on first access; the new modifier hides the
        /// base class's Instance member.
        /// </summary>
        public static new CActvCommunity Instance => sInstance ??= CreateInstance(CActvCommunity.AssetPath);

        /// <summary>
        /// Yields null when typeID has no row.
        /// </summary>
        public static CActvCommunityCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvCommunityCfg cfg))
            {
                return null;
            }

            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Code holding the previous instance keeps its old dictionary.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(CActvCommunity.AssetPath);
        }
    }
}
