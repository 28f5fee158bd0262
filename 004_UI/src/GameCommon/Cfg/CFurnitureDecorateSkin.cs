/*
 * Decodes the furniture decoration skin table from a protobuf byte stream into a read-only
 * dictionary of rows keyed by int ID, plus a flat list of task IDs. The outer constructor walks
 * top-level tags: field 1 is the row count, each field 2 is one map entry holding an ID and a
 * nested CFurnitureDecorateSkinCfg, and field 3 is a packed int list. Each row parses its own
 * fields from the same reader between ReadMessageStart and ReadMessageEnd, so the reader position
 * is shared and that nesting order has to be kept. Static helpers lazily build one shared instance
 * with CreateInstance(AssetPath) and answer lookups against it. Reload swaps that instance for a
 * freshly built one.
 */
using GameCommon;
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
    /// 装修 - 皮肤
    /// </summary>
    public sealed class CFurnitureDecorateSkin : ConfigBase<CFurnitureDecorateSkin, CFurnitureDecorateSkinCfg, int>, IConfig<CFurnitureDecorateSkinCfg, int>
    {
        /// <summary>
        /// Path passed to CreateInstance by both Instance and Reload, so every static lookup reads
        /// from this asset.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/FurnitureDecorateSkin.bytes";

        public const string FileName = "FurnitureDecorateSkin.bytes";

        /// <summary>
        /// 配置条数
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CFurnitureDecorateSkinCfg> Configs { get; }

        /// <summary>
        /// 任务表Id列表
        /// </summary>
        public IReadOnlyList<int> TaskIds { get; }

        public CFurnitureDecorateSkin(CodedInputStream reader)
        {
            CfgCount = 0;
            // Starts at default capacity and is replaced by a presized dictionary only if the
            // count field arrives before any entry.
            var configs = new Dictionary<int, CFurnitureDecorateSkinCfg>();
            using ObjectPool<List<int>>.PooledObject __taskIdsPooled = ListPool<int>.Get(out var taskIds);
            while (true)
            {
                // A protobuf tag packs (field << 3) | wire type: 8 is field 1 varint, 18 is field
                // 2 length-delimited and 26 is field 3 length-delimited. ReadTag yields 0 at the
                // end of input, which ends the loop.
                var tag = reader.ReadTag();
                if (tag == 0)
                    break;
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Example: CfgCount 40 read first gives a dictionary sized for 40. If
                        // entries were already added, the filled dictionary is kept so they are
                        // not lost.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CFurnitureDecorateSkinCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __idValue = 0;
                            CFurnitureDecorateSkinCfg __cfgValue = null;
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
                                            // The row constructor consumes tags until the nested
                                            // limit makes ReadTag return 0. ReadMessageEnd then
                                            // closes that nested message before the entry loop
                                            // reads its next tag.
                                            __cfgValue = new CFurnitureDecorateSkinCfg(reader);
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
                            // Dictionary.Add throws on a repeated ID, so two entries with the same
                            // key abort the load instead of one replacing the other.
                            configs.Add(__idValue, __cfgValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Field 3 is read only in its length-delimited (packed) form. Ints are
                            // pulled until the reader reaches the limit opened by
                            // ReadMessageStart, and an empty payload adds nothing.
                            while (!reader.ReachedLimit)
                            {
                                taskIds.Add(reader.ReadInt32());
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
            Configs = configs;
            this.TaskIds = taskIds.ToArray();
        }
        #region Helper

        private static CFurnitureDecorateSkin sInstance;

        /// <summary>
        /// Built on first access and cached. Later calls reuse sInstance until Reload replaces it.
        /// </summary>
        public static CFurnitureDecorateSkin Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when typeID has no row, so callers must null-check the result.
        /// </summary>
        public static CFurnitureDecorateSkinCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// 重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Replaces only the cached reference. Code still holding the old Instance or its row
            // objects keeps seeing the previous data.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }
    /// <summary>
    /// 装修 - 皮肤配置
    /// </summary>
    public sealed class CFurnitureDecorateSkinCfg : ICfgProtoBase
    {
        /// <summary>
        /// 装修皮肤表
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// Filled from field 2 (tag 16). On this type the name refers to this int, not to the
        /// inherited object.GetType method.
        /// </summary>
        public int GetType { get; }

        /// <summary>
        /// 参数 皮肤的Id 配置化，配置了皮肤的Id；value 1，展示默认皮肤，value 2 展示展示其他同类家具皮肤
        /// </summary>
        public IReadOnlyList<int> Value { get; }

        /// <summary>
        /// 解锁任务
        /// </summary>
        public int UnlockTask { get; }

        /// <summary>
        /// 图标
        /// </summary>
        [ClientOnly]
        public string Icon { get; } = "";

        /// <summary>
        /// 皮肤表现的名字
        /// </summary>
        [ClientOnly]
        public string SkinPfb { get; } = "";

        /// <summary>
        /// 皮肤货币类型。货币表
        /// </summary>
        public int PropType { get; }

        /// <summary>
        /// 解锁需要货币数量
        /// </summary>
        public int PropNum { get; }

        public int Lv { get; }

        /// <summary>
        /// Reads fields 1 to 4 and 6 to 10 of one row from the shared reader. Any other tag,
        /// including field 5, falls to default and is skipped, so extra fields do not stop
        /// decoding.
        /// </summary>
        public CFurnitureDecorateSkinCfg(CodedInputStream reader)
        {
            Icon = "";
            SkinPfb = "";
            ID = 0;
            GetType = 0;
            using ObjectPool<List<int>>.PooledObject __valuePooled = ListPool<int>.Get(out var value);
            UnlockTask = 0;
            Icon = "";
            SkinPfb = "";
            PropType = 0;
            PropNum = 0;
            Lv = 0;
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
                        GetType = reader.ReadInt32();
                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                // Ints are read until the nested limit, so Value holds however
                                // many ids the row wrote, possibly none.
                                value.Add(reader.ReadInt32());
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 32:
                    {
                        UnlockTask = reader.ReadInt32();
                        break;
                    }
                    case 50:
                    {
                        // Tag 50 is field 6 with wire type 2 (6 << 3 | 2). Interning makes equal
                        // icon names across rows share one string instance.
                        Icon = string.Intern(reader.ReadString());
                        break;
                    }
                    case 58:
                    {
                        SkinPfb = string.Intern(reader.ReadString());
                        break;
                    }
                    case 64:
                    {
                        PropType = reader.ReadInt32();
                        break;
                    }
                    case 72:
                    {
                        PropNum = reader.ReadInt32();
                        break;
                    }
                    case 80:
                    {
                        Lv = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            // Value is never null: a row without field 3 gets an empty array.
            this.Value = value.ToArray();
        }
        #region Cfg

        /// <summary>
        /// Cache for Name, which builds the key TXT_FurnitureDecorateSkin_Name_ followed by ID (for
        /// example, ID 12 gives TXT_FurnitureDecorateSkin_Name_12) and stores the helper's result.
        /// If that result is null, the lookup repeats on every read.
        /// </summary>
        private string mName;

        /// <summary>
        /// 装修皮肤的名字
        /// </summary>
        public string Name => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FurnitureDecorateSkin_Name_{ID}")));

        #endregion
    }
}
