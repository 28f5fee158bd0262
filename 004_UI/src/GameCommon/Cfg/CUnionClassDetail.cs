/*
 * Decodes the guild class-position permission table from a protobuf-style byte stream into
 * read-only records keyed by an int. The CUnionClassDetail constructor walks the top-level fields
 * and opens one map entry per tag 18. It hands each entry's value region to the
 * CUnionClassDetailCfg constructor, which reads ID, Permission and a packed list of class ids. The
 * shared static sInstance is built on first use of Instance from AssetPath, and I, Count and
 * ContainsKey all read through it. Reload swaps in a freshly built table.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 公会班级职务权限表
    /// </summary>
    public sealed class CUnionClassDetailCfg : ICfgProtoBase
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionClassDetailCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Fields absent from the message keep these defaults, so a record with no field 1 ends
            // up with ID 0.
            ID = 0;
            Permission = 0;
            // The pooled list gathers ClassIDs while reading; leaving the using block, including
            // through the return below, disposes the pool handle.
            using (GameCommon.Pool.ListPool<int>.Get(out var t_ClassIDs))
            {

                while (true)
                {
                    // A protobuf tag is (field number << 3) | wire type; ReadTag returns 0 at the
                    // end of the input or of the region opened by the caller's ReadMessageStart,
                    // which ends this record.
                    uint tag = reader.ReadTag();
                    if (tag == 0)
                    {
                        // The array must be built here, before the return leaves the using block
                        // and the pooled list is disposed; with no field 4 this gives an empty
                        // array.
                        ClassIDs = t_ClassIDs.ToArray();
                        return;
                    }                                            switch (tag)
                    {
                        // 8 = (1 << 3) | 0, field 1 as a varint.
                        case 8:
                            {
                                ID = reader.ReadInt32();
                                break;
                            }                        case 16:
                            {
                                // 16 = (2 << 3) | 0, field 2 as a varint.
                                Permission = reader.ReadInt32();
                                break;
                            }                        case 34:
                            {
                                // ClassIDs数组, 不读取tag只读取Length和Message的start
                                if (reader.ReadMessageStart())
                                {
                                    // Tag 34 = (4 << 3) | 2 marks a packed, length-prefixed run;
                                    // ints are read until the region's limit is reached. A single
                                    // unpacked element would arrive as tag 32, fall to default and
                                    // be dropped.
                                    while (!reader.ReachedLimit)
                                    {
                                        int arrEle = reader.ReadInt32();
                                        t_ClassIDs.Add(arrEle);
                                    }
                                    // Closes the packed region so that later tags are read from
                                    // the enclosing record.
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }                    default:
                            {
                                // Any other tag, including unknown fields, is skipped by its wire
                                // type so that reading stays aligned.
                                reader.SkipLastField();
                                break;
                            }                    }
                
                }
            }
        }
        /// <summary>
        /// 公会职位
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int ID { get; }            
        /// <summary>
        /// 权限范围，二进制位表现
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Permission { get; }            
        /// <summary>
        /// 班级id，对应unionclass.xml表，多个班级之间英文逗号分隔。所有的userclass不能为空
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> ClassIDs { get; }


        private string mDesc;
        public string Desc
        {
            get
            {
                // 文本
                if (null == mDesc)
                {
                    // Built and cached on first read: for ID 5 the key is
                    // "TXT_UnionClassDetail_Desc_5". If the helper returns null, the next read
                    // repeats the lookup.
                    mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_UnionClassDetail_Desc_{0}", ID)));
                }
                return mDesc;
            }
        }
    }

    /// <summary>
    /// 公会职位表
    /// </summary>
    public sealed class CUnionClassDetail : ConfigBase<CUnionClassDetail, CUnionClassDetailCfg, int>, IConfig<CUnionClassDetailCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionClassDetail(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Top-level layout: field 1 holds the declared entry count, and each field 2 holds one
            // map entry of int key (1) and record (2).
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionClassDetailCfg>();
            while (true)
            {
                uint tag = reader.ReadTag();
                if (tag == 0)
                {
                    // 读取完成
                    Configs = t_data;
                    return;
                }                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Pre-sizes only while no entry has been added, so that a count
                            // arriving after entries does not discard them; a count of 40 gives
                            // capacity 40, and zero or negative keeps the default.
                            if (CfgCount > 0 && t_data.Count == 0)
                            {
                                t_data = new System.Collections.Generic.Dictionary<int, CUnionClassDetailCfg>(CfgCount);
                            }
                            break;
                        }                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // An entry missing its key is stored under 0, and one missing its
                                // value is stored as null.
                                int key = 0;
                                CUnionClassDetailCfg val = null;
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
                                                    // The record constructor consumes tags until the
                                                    // value region's end; ReadMessageEnd then closes
                                                    // that region before the next entry tag is read.
                                                    val = new CUnionClassDetailCfg(reader);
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

                                // Dictionary.Add throws on a repeated key, so two entries with the
                                // same key abort the whole load.
                                t_data.Add(key, val);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }                default:
                        {
                            reader.SkipLastField();
                            break;
                        }                }
                
            }
        }

        /// <summary>
        /// Taken from field 1 as written in the data; it can differ from Count, which is the number
        /// of entries actually stored.
        /// </summary>
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionClassDetailCfg> Configs { get; }
        

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionClassDetail.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionClassDetail.bytes";
        
        private static CUnionClassDetail sInstance;

        public static CUnionClassDetail Instance
        {
            // Lazily loads through the inherited CreateInstance on first access; every static
            // accessor below goes through here.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionClassDetailCfg I(int typeID)
        {
            // Returns null for an id not in the table rather than throwing.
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
            // Replaces the shared instance; references obtained earlier from Instance keep
            // pointing at the old table.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }
}
