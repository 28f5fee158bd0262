/*
 * Loads the pirate task pool table from a protobuf-style stream. The constructor fills a
 * dictionary of CUnionPirateTaskCfg records from map entries and also collects a packed top-level
 * int list into IDS. Both are published only when the stream's end is reached. The lazily loaded
 * static Instance serves I, Count and ContainsKey, and Reload replaces it.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 海贼团任务池
    /// </summary>
    public sealed class CUnionPirateTask : ConfigBase<CUnionPirateTask, CUnionPirateTaskCfg, int>, IConfig<CUnionPirateTaskCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionPirateTask(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionPirateTaskCfg>();
            // The pooled list gathers the top-level packed ids; it is disposed as the using block
            // exits on return.
            using (GameCommon.Pool.ListPool<int>.Get(out var t_mIDS))
            {

                while (true)
                {
                    uint tag = reader.ReadTag();
                    if (tag == 0)
                    {
                        // 读取完成
                        Configs = t_data;
                        // IDS is built from the pooled list before the return exits the using
                        // block; with no field 3 it is empty.
                        IDS = t_mIDS.ToArray();
                        return;
                    }                                            switch (tag)
                    {
                        case 8:
                            {
                                // Field 1 gives the declared count; it sets capacity only while no
                                // entry has been added.
                                CfgCount = reader.ReadInt32();
                                if (CfgCount > 0 && t_data.Count == 0)
                                {
                                    t_data = new System.Collections.Generic.Dictionary<int, CUnionPirateTaskCfg>(CfgCount);
                                }
                                break;
                            }                        case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Entry defaults: key 0 and a null value if either field is
                                    // missing.
                                    int key = 0;
                                    CUnionPirateTaskCfg val = null;
                                    while (true)
                                    {
                                        uint mapTag = reader.ReadTag();
                                        if (mapTag == 0)
                                        {
                                            break;
                                        }
                                        switch (mapTag)
                                        {
                                            case 8:
                                                {
                                                    key = reader.ReadInt32();
                                                    break;
                                                }
                                            case 18:
                                                {
                                                    if (reader.ReadMessageStart())
                                                    {
                                                        // The task record's constructor reads the value
                                                        // region, which ReadMessageEnd then closes.
                                                        val = new CUnionPirateTaskCfg(reader);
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

                                    // A repeated key makes Dictionary.Add throw and ends the load.
                                    t_data.Add(key, val);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }                    case 26:
                            {
                                // mIDS数组, 不读取tag只读取Length和Message的start
                                if (reader.ReadMessageStart())
                                {
                                    // Tag 26 = (3 << 3) | 2, a packed run of int32 read until the
                                    // region limit.
                                    while (!reader.ReachedLimit)
                                    {
                                        int arrEle = reader.ReadInt32();
                                        t_mIDS.Add(arrEle);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }                    default:
                            {
                                reader.SkipLastField();
                                break;
                            }                    }
                
                }
            }
        }

        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionPirateTaskCfg> Configs { get; }
        
        /// <summary>
        /// Ids from top-level field 3 in stream order; duplicates are kept and nothing checks them
        /// against the keys of Configs.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> IDS { get; }

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionPirateTask.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionPirateTask.bytes";
        
        private static CUnionPirateTask sInstance;

        public static CUnionPirateTask Instance
        {
            // Loaded once through CreateInstance and then cached.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionPirateTaskCfg I(int typeID)
        {
            // Returns null for an id with no task row.
            return Instance.Configs.TryGetValue(typeID, out var data) ? data : null;
        }

        #region 扩展方法

        /// <summary>
        /// 对应配置表的数量
        /// </summary>
        public static int Count { get { return Instance.Configs.Count; } }

        /// <summary>
        /// 是否包含指定 key 的配置
        /// </summary>
        public static bool ContainsKey(int typeID) { return Instance.Configs.ContainsKey(typeID); }

        /// <summary>
        /// 手动重载
        /// </summary>
        public static void Reload()
        {
            // Reloads the table; code holding the old Instance still sees the old Configs and IDS.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }
}
