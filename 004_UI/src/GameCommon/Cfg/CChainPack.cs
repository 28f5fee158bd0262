/*
 * Decodes the chain pack table from protobuf bytes into a lazily created singleton. The
 * constructor reads a row count, rows keyed by ID, and an int-to-int TimeCycle2Ids map. Each
 * CChainPackCfg row holds an icon path, a packed list of pack IDs, a flag and a time cycle. Its
 * second partial part looks up a localized name from the row ID on first access and caches it. I,
 * Count and ContainsKey all go through Instance, which builds the table on first use.
 */
#region ////////////////////////////// cfg message begin ///////////////////////////

#pragma warning disable 1591, 0612, 3021, 8981

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

/// <summary>
/// CChainPack
/// </summary>
namespace GameCommon.Cfg
{
    public sealed partial class CChainPack : ConfigBase<CChainPack, CChainPackCfg, int>, IConfig<CChainPackCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ChainPack.bytes";
        public const string FileName = "ChainPack.bytes";
        
        /// <summary>
        /// Null until the first Instance access or Reload.
        /// </summary>
        private static CChainPack sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 所有配置
        /// </summary>
        public IReadOnlyDictionary<int, CChainPackCfg> Configs { get; }
        /// <summary>
        /// Filled from field 3 entries, each with an int key and an int value that stay 0 when
        /// absent. A repeated key makes Add throw.
        /// </summary>
        public IReadOnlyDictionary<int, int> TimeCycle2Ids { get; }
        
        /// <summary>
        /// Tag 8 is the row count, tag 18 the row entries and tag 26 the TimeCycle2Ids entries. Any
        /// other tag is skipped.
        /// </summary>
        public CChainPack(CodedInputStream reader)
        {
            CfgCount = default(int);
            var configs = new Dictionary<int, CChainPackCfg>();
            var timeCycle2Ids = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count only presizes the row dictionary when it arrives before any
                        // row and is greater than 0.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CChainPackCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // Row entry: the ID key is at tag 8 and the nested CChainPackCfg at tag
                        // 18. A missing row is stored as null.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(CChainPackCfg);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
										{
											value = new CChainPackCfg(reader);
                                            reader.ReadMessageEnd(doSkipLastField: false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated ID.
                            configs.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(int);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            timeCycle2Ids.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Exposed only after the loop, so readers never see a half-filled map.
            Configs = configs;
            TimeCycle2Ids = timeCycle2Ids;
        }

        /// <summary>
        /// Built on first access from AssetPath and cached until Reload.
        /// </summary>
        public static CChainPack Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static CChainPackCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CChainPackCfg value))
            {
                return null;
            }
            return value;
        }
        
        public static int Count => Instance.Configs.Count;
        
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// The 'new' modifier hides the base Reload. Rebuilding replaces the cached instance, and
        /// objects already handed out keep the old data.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed partial class CChainPackCfg : ICfgProtoBase
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int ID { get; }
        public string Icon { get; }
        /// <summary>
        /// 产品礼包
        /// </summary>
        public IReadOnlyList<int> PackList { get; }
        /// <summary>
        /// 气泡图派出
        /// </summary>
        public bool MainBtn { get; }
        /// <summary>
        /// 刷新时间限制
        /// </summary>
        public int TimeCycle { get; }
        
        /// <summary>
        /// Reads fields 1, 4, 5, 6 and 7. Tags for fields 2 and 3, or any other field, reach the
        /// default case and are skipped.
        /// </summary>
        public CChainPackCfg(CodedInputStream reader)
        {
            // Icon starts as an empty string, so it is never null when tag 34 is absent.
            Icon = "";
            ID = default(int);
            Icon = "";
            using (ListPool<int>.Get(out List<int> packList_DelayInit))
            {
                MainBtn = default(bool);
                TimeCycle = default(int);
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                            ID = reader.ReadInt32();
                            break;
                        case 34:
                            // Tag 34 is field 4, a length-delimited string. Interning lets rows
                            // with the same icon path share one string instance.
                            Icon = string.Intern(reader.ReadString());
                            break;
                        case 42:
                            // Tag 42 is field 5 in packed form: ints are read until the nested
                            // length runs out. An unpacked tag 40 would be skipped.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int item = reader.ReadInt32();
                                    packList_DelayInit.Add(item);
                                }
                                reader.ReadMessageEnd(doSkipLastField: false);
                            }
                            break;
                        // Tags 48 and 56 are fields 6 and 7 as varints; MainBtn is false and
                        // TimeCycle is 0 when absent.
                        case 48:
                            MainBtn = reader.ReadBool();
                            break;
                        case 56:
                            TimeCycle = reader.ReadInt32();
                            break;
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }
                // ToArray copies the pooled list, giving an empty array when no pack IDs were
                // read.
                PackList = packList_DelayInit.ToArray();
            }
        }
        
    }
    /// <summary>
    /// CChainPack客户端使用部分语言本地化代码
    /// </summary>
    public sealed partial class CChainPackCfg
    {
        /// <summary>
        /// Cache for Name; null means not looked up yet, so a null helper result is retried on
        /// every read.
        /// </summary>
        private string mName;
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // The key comes from ID; for example, ID 7 gives TXT_ChainPack_Name_7.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ChainPack_Name_{this.ID}"));
                }
                return mName;
            }
        }
        
    }
}

#pragma warning restore 1591, 0612, 3021, 8981

#endregion ////////////////////////////// cfg message end ///////////////////////////
