/*
 * Decodes the furniture default placement table from a protobuf byte stream into a read-only
 * dictionary of rows keyed by int ID. The outer constructor reads an optional row count (field 1),
 * used to presize the dictionary, and one map entry per row (field 2). Each entry holds an ID and
 * a nested CFurnitureDefaultCfg that parses itself from the same reader. Each row carries an ID, a
 * rotation and a packed list of position ints. A lazily created static instance built from
 * AssetPath backs the I, Count and ContainsKey helpers, and Reload rebuilds it.
 */
using GameCommon.Pool;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 装修 - 家具默认位置
    /// </summary>
    public sealed class CFurnitureDefault : ConfigBase<CFurnitureDefault, CFurnitureDefaultCfg, int>, IConfig<CFurnitureDefaultCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/FurnitureDefault.bytes";

        public const string FileName = "FurnitureDefault.bytes";

        /// <summary>
        /// 配置条数
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CFurnitureDefaultCfg> Configs { get; }

        public CFurnitureDefault(CodedInputStream reader)
        {
            CfgCount = 0;
            // Replaced by a presized dictionary only when the count field comes before any entry
            // has been added.
            var configs = new Dictionary<int, CFurnitureDefaultCfg>();
            while (true)
            {
                var tag = reader.ReadTag();
                if (tag == 0)
                    break;
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CFurnitureDefaultCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __idValue = 0;
                            CFurnitureDefaultCfg __cfgValue = null;
                            while (true)
                            {
                                uint key = reader.ReadTag();
                                if (key == 0)
                                    break;
                                switch (key)
                                {
                                    case 8:
                                    {
                                        __idValue = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            __cfgValue = new CFurnitureDefaultCfg(reader);
                                            reader.ReadMessageEnd(false);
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
                            // Dictionary.Add throws on a repeated ID, so duplicate rows stop the
                            // load.
                            configs.Add(__idValue, __cfgValue);
                            reader.ReadMessageEnd(false);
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
            Configs = configs;
        }

        #region Helper

        private static CFurnitureDefault sInstance;

        /// <summary>
        /// The first access builds and caches the table. Afterwards only Reload swaps it.
        /// </summary>
        public static CFurnitureDefault Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CFurnitureDefaultCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// Counts the entries actually stored, which can differ from CfgCount if the file's count
        /// field disagrees with the entries written.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// 重新加载配置
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }
    /// <summary>
    /// 装修 - 家具默认位置配置
    /// </summary>
    public sealed class CFurnitureDefaultCfg : ICfgProtoBase
    {
        /// <summary>
        /// 家具ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 默认旋转角度
        /// </summary>
        public int Rotation { get; }

        /// <summary>
        /// 默认位置 @LongState(2)
        /// </summary>
        public IReadOnlyList<int> Position { get; }

        /// <summary>
        /// Tag 8 is ID (field 1), tag 16 is Rotation (field 2) and tag 26 is the packed Position
        /// list (field 3). All other tags are skipped.
        /// </summary>
        public CFurnitureDefaultCfg(CodedInputStream reader)
        {
            ID = 0;
            Rotation = 0;
            using ObjectPool<List<int>>.PooledObject __positionPooled = ListPool<int>.Get(out var position);
            while (true)
            {
                var tag = reader.ReadTag();
                if (tag == 0)
                    break;
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        Rotation = reader.ReadInt32();
                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Collects every int up to the nested limit without checking how many
                            // there are, so Position may hold any number of values, including
                            // none.
                            while (!reader.ReachedLimit)
                            {
                                position.Add(reader.ReadInt32());
                            }
                            reader.ReadMessageEnd(false);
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
            // Copied out before the pooled list is released at the end of the constructor. An
            // absent field gives an empty array, never null.
            this.Position = position.ToArray();
        }
    }
}
