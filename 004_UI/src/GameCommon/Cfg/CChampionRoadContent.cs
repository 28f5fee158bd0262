/*
 * Decodes the champion road content table from protobuf bytes into a lazily created singleton. The
 * constructor reads a row count, rows keyed by ID, and a Group2Ids map from content group ID to a
 * nested int-list message. Each CChampionRoadContentCfg row reads a next ID, a group ID, an image
 * path and a repeated list of option messages. It also looks up its plot text from its ID on first
 * access. I, Count and ContainsKey all load the table through Instance, and Reload replaces it.
 */
#region ////////////////////////////// cfg message begin ///////////////////////////

#pragma warning disable 1591, 0612, 3021, 8981

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

/// <summary>
/// CChampionRoadContent
/// </summary>
namespace GameCommon.Cfg
{
    public sealed partial class CChampionRoadContent : ConfigBase<CChampionRoadContent, CChampionRoadContentCfg, int>, IConfig<CChampionRoadContentCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ChampionRoadContent.bytes";
        public const string FileName = "ChampionRoadContent.bytes";
        
        /// <summary>
        /// Null until the first Instance access or Reload.
        /// </summary>
        private static CChampionRoadContent sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 所有配置
        /// </summary>
        public IReadOnlyDictionary<int, CChampionRoadContentCfg> Configs { get; }
        /// <summary>
        /// 内容组ID -> 当前组内的内容ID
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }
        
        /// <summary>
        /// Tag 8 is the row count, tag 18 the row entries and tag 26 the Group2Ids entries. Unknown
        /// tags are skipped.
        /// </summary>
        public CChampionRoadContent(CodedInputStream reader)
        {
            CfgCount = default(int);
            var configs = new Dictionary<int, CChampionRoadContentCfg>();
            var group2Ids = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizes the row dictionary only if a positive count comes before the
                        // first row.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CChampionRoadContentCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // Row entry: the ID key is at tag 8 and the nested row at tag 18. Missing
                        // parts fall back to 0 and null.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(CChampionRoadContentCfg);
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
											value = new CChampionRoadContentCfg(reader);
                                            reader.ReadMessageEnd(doSkipLastField: false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated ID, so duplicate rows abort the
                            // load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    case 26:
                        // Group2Ids entry: a group ID key at tag 8 and a CListInt32InnerMessage at
                        // tag 18. The value stays null without tag 18.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(CListInt32InnerMessage);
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
											value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(doSkipLastField: false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated group ID makes Add throw.
                            group2Ids.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Exposed only once decoding has finished.
            Configs = configs;
            Group2Ids = group2Ids;
        }

        /// <summary>
        /// Built on first access from AssetPath and cached until Reload.
        /// </summary>
        public static CChampionRoadContent Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static CChampionRoadContentCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CChampionRoadContentCfg value))
            {
                return null;
            }
            return value;
        }
        
        public static int Count => Instance.Configs.Count;
        
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// The 'new' modifier hides the base Reload; it replaces the cached instance with one
        /// loaded again from AssetPath.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed partial class CChampionRoadContentCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for PlotContent; null means not looked up yet.
        /// </summary>
        private string mPlotContent;
        /// <summary>
        /// 唯一ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 下一个内容ID
        /// </summary>
        public int NextID { get; }
        /// <summary>
        /// 内容组ID
        /// </summary>
        public int ContentGroupID { get; }
        /// <summary>
        /// 剧情图片
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string ContentImg { get; }
        /// <summary>
        /// 选项
        /// </summary>
        public IReadOnlyList<CChampionRoadContentOption> Options { get; }
        
        /// <summary>
        /// Reads fields 1 to 4 and 6 of one row. Tag 42 (field 5) and any other unknown tag are
        /// skipped.
        /// </summary>
        public CChampionRoadContentCfg(CodedInputStream reader)
        {
            // ContentImg starts as an empty string, so it is never null when tag 34 is absent.
            ContentImg = "";
            ID = default(int);
            NextID = default(int);
            ContentGroupID = default(int);
            ContentImg = "";
            // Options are gathered in a pooled scratch list and copied out with ToArray before the
            // using block ends.
            using (ListPool<CChampionRoadContentOption>.Get(out List<CChampionRoadContentOption> options_DelayInit))
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                            ID = reader.ReadInt32();
                            break;
                        case 16:
                            NextID = reader.ReadInt32();
                            break;
                        case 24:
                            ContentGroupID = reader.ReadInt32();
                            break;
                        case 34:
                            // Tag 34 is field 4, a length-delimited string, interned so equal
                            // image paths share one instance.
                            ContentImg = string.Intern(reader.ReadString());
                            break;
                        // Tag 50 is field 6. Options are not packed: each occurrence of the tag is
                        // one message and appends one element, keeping the order of the data.
                        case 50:
                        {
                            CChampionRoadContentOption item = null;
                            if (reader.ReadMessageStart())
							{
								item = new CChampionRoadContentOption(reader);
                                reader.ReadMessageEnd(doSkipLastField: false);
                            }
                            // The item is appended even when ReadMessageStart returns false, in
                            // which case it is null, so Options can contain nulls.
                            options_DelayInit.Add(item);
                        }
                            break;
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }
                // An empty array results when no option tags were read.
                Options = options_DelayInit.ToArray();
            }
        }
        
    }
    /// <summary>
    /// CChampionRoadContent客户端使用部分语言本地化代码
    /// </summary>
    public sealed partial class CChampionRoadContentCfg
    {
        public string PlotContent
        {
            get
            {
                if (mPlotContent == null)
                {
                    // The key is built from ID; for example, ID 305 gives
                    // TXT_ChampionRoadContent_PlotContent_305. A null result is looked up again on
                    // the next read.
                    mPlotContent = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ChampionRoadContent_PlotContent_{this.ID}"));
                }
                return mPlotContent;
            }
        }
        
    }
}

#pragma warning restore 1591, 0612, 3021, 8981

#endregion ////////////////////////////// cfg message end ///////////////////////////
