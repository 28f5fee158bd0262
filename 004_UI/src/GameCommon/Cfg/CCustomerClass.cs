/*
 * Holds the customer-class table decoded from one protobuf message: per-ID CCustomerClassCfg rows,
 * a map from int to CListInt32InnerMessage, and a packed list of IDs. The constructor fills two
 * dictionaries and a pooled list while scanning fields 1 to 4, then exposes them read-only.
 * Instance creates the table from AssetPath on first access and caches it in sInstance. I, Count
 * and ContainsKey all go through Instance, and Reload replaces the cached object.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CustomerClass.cs
    /// 对应 CCustomerClass
    /// </summary>
    public sealed class CCustomerClass : ConfigBase<CCustomerClass, CCustomerClassCfg, int>, IConfig<CCustomerClassCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/CustomerClass.bytes";
        /// <summary>
        /// 本地patch配置的缓存文件
        /// </summary>
        public const string FileName = "CustomerClass.bytes";
        /// <summary>
        /// 配置实例
        /// </summary>
        private static CCustomerClass sInstance = default;

        /// <summary>
        /// 配置个数
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 配置数据
        /// </summary>
        public IReadOnlyDictionary<int, CCustomerClassCfg> Configs { get; }

        /// <summary>
        /// 映射关系
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ItemTypeAndIDMapping { get; }

        /// <summary>
        /// 所有ID
        /// </summary>
        public IReadOnlyList<int> AllIDs { get; }

        /// <summary>
        /// 构造
        /// </summary>
        public CCustomerClass(CodedInputStream reader)
        {
            // Stays 0 when field 1 is absent; it is stored exactly as read.
            CfgCount = 0;
            // Starts with default capacity, so rows can be added even if no count arrives or the
            // count comes after them.
            var tempV = new Dictionary<int, CCustomerClassCfg>();
            var tempV1 = new Dictionary<int, CListInt32InnerMessage>();
            // Pooled temporary for AllIDs, copied to an array before the handle is disposed at the
            // constructor's end.
            using var v2 = ListPool<int>.Get(out var tempV2);

            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizes only while the dictionary is still empty, so rows already
                            // read are not dropped by replacing it. A count of 200 before any row
                            // gives capacity 200; a count arriving after rows leaves the existing
                            // dictionary in place. Count reports Configs.Count, which can differ
                            // from CfgCount.
                            if (CfgCount > 0 && tempV.Count == 0)
                                tempV = new Dictionary<int, CCustomerClassCfg>(CfgCount);
                            break;
                        }
                    case 18:
                        {
                            // Tag 18 is field 2, length-delimited: one row entry with a varint key
                            // (field 1) and a nested CCustomerClassCfg (field 2), in either order.
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CCustomerClassCfg value = null;

                                // Runs until ReadTag returns 0 at the entry's end; the outer
                                // switch reads a fresh tag next, so the shared variable does not
                                // carry over.
                                while ((tag = reader.ReadTag()) != 0)
                                {
                                    switch (tag)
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
                                                    // CCustomerClassCfg reads its own fields from the
                                                    // nested section, and ReadMessageEnd then returns to
                                                    // the entry level.
                                                    value = new CCustomerClassCfg(reader);
                                                    reader.ReadMessageEnd();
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
                                // Add throws ArgumentException on a repeated row key, so the whole
                                // table fails to load instead of keeping one of the rows.
                                tempV.Add(key, value);

                                reader.ReadMessageEnd();

                            }
                            break;
                        }
                    case 26:
                        {
                            // Tag 26 is field 3: one ItemTypeAndIDMapping entry pairing a varint
                            // key with a nested CListInt32InnerMessage, defaulting to 0 and
                            // default when a part is missing.
                            if (reader.ReadMessageStart())
                            {
                                var key = 0;
                                var value = default(CListInt32InnerMessage);

                                while ((tag = reader.ReadTag()) != 0)
                                {
                                    switch (tag)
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
                                                    value = new CListInt32InnerMessage(reader);
                                                    reader.ReadMessageEnd();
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
                                // The same duplicate-key rule applies: a repeated key makes Add
                                // throw.
                                tempV1.Add(key, value);

                                reader.ReadMessageEnd();

                            }
                            break;
                        }

                    case 34:
                        {
                            // Tag 34 is field 4, a packed int32 block; repeated blocks concatenate
                            // into AllIDs.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    tempV2.Add(reader.ReadInt32());
                                }
                                reader.ReadMessageEnd();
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
            // Both dictionaries are published as built; only AllIDs is copied, because its list
            // came from the pool.
            Configs = tempV;
            ItemTypeAndIDMapping = tempV1;
            AllIDs = tempV2.ToArray();
        }

        /// <summary>
        /// 配置实例
        /// </summary>
        public static CCustomerClass Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 读取对象
        /// </summary>
        public static CCustomerClassCfg I(int typeID)
        {
            // A missing ID returns null rather than throwing, so callers have to handle null.
            if (Instance.Configs.TryGetValue(typeID, out var info))
                return info;

            return null;
        }

        /// <summary>
        /// 总个数
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 是否还有此ID
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            // Checks key presence only; a key stored with a null row still counts as present.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 重新加载配置实例
        /// </summary>
        public static void Reload()
        {
            // Replaces the cached table with a fresh one from AssetPath; rows taken from the
            // previous table stay as they were.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
