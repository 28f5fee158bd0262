#region Header
/**
 * 用于加载配置,由CfgTool导表工具生成; 大部分重要接口签名都是固定的,所以最好不要随意修改导出文件.
 * 主要分为四个部分.
 *		1.引用资源和定义变量, 并且创建了单例对象, 默认采用Resource.Load; 同时有多个导出配置时,需要修改导出配置工具.
 *		2.构造函数, 解析原始的bytes文件.
 *		3.所有配置共有接口, 使用表头信息.
 *		4.各个字段信息以及配置表自定义的方法.
 * 如果编译问题,请导出程序的编译问题, 其余配置不建议直接修改. 所有配置表都是内存慢慢加载的,请注意.
 */
#endregion

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GARBEZO;
using System.Linq;
 






namespace GameCommon.Cfg
{   
	///<summary>
    ///配置代码
	///</summary>
	public sealed class CTimeCycle : ConfigBase<CTimeCycle, CTimeCycleCfg, int>,  IConfig<CTimeCycleCfg, int>, ICfgBase, ICfgProtoBase
	{
		/// <summary>
		/// Asset path that Instance and Reload pass to CreateInstance.
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/TimeCycle.bytes";
		public const string FileName = "TimeCycle.bytes";
		private static CTimeCycle sInstance;
		    public int CfgCount {get ; }
        public IReadOnlyDictionary<int, CTimeCycleCfg> Configs { get; }
        /// <summary>
        /// Map read from field 3: each int key maps to a nested CListInt32InnerMessage.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TriggerInfoIDs { get; }
        /// <summary>
        /// Flat list of ints read from field 4 in packed form.
        /// </summary>
        public IReadOnlyList<int> TimePoints { get; }
        /// <summary>
        /// Int-to-int map read from field 5.
        /// </summary>
        public IReadOnlyDictionary<int, int> PlayerUseCfgIds { get; }
        /// <summary>
        /// Parses four kinds of top-level field. Tag 8 is the row count, 18 a main row entry, 26 a
        /// TriggerInfoIDs entry, 34 the packed TimePoints block and 42 a PlayerUseCfgIds entry.
        /// Unknown tags are skipped, and the loop ends when ReadTag returns 0.
        /// </summary>
        public CTimeCycle(CodedInputStream reader)
		{
			CfgCount = 0;var tempConfigs = new System.Collections.Generic.Dictionary<int, CTimeCycleCfg>();
			System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tempTriggerInfoIDs = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
			// Pooled list that collects TimePoints. Its using scope ends when the constructor
			// returns, so the values are copied out before then.
			using var __TimePoints_scope = GameCommon.Pool.ListPool<int>.Get(out var tempTimePoints); 
			System.Collections.Generic.Dictionary<int, int> tempPlayerUseCfgIds = new System.Collections.Generic.Dictionary<int, int>();
			
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
				{
					CfgCount = reader.ReadInt32();
					// The dictionary is presized only while empty, so rows read before the count
					// are not lost; a count of zero or below keeps the default dictionary.
					if (CfgCount > 0 && tempConfigs.Count == 0)
					{
						tempConfigs = new System.Collections.Generic.Dictionary<int, CTimeCycleCfg>(CfgCount);
					}
					break;
				}
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						int key = 0;CTimeCycleCfg value = null;
						uint tag2;
						while ((tag2 = reader.ReadTag()) != 0)
						{
							switch (tag2)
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
										value = new CTimeCycleCfg(reader);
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
						// A duplicate row key makes Add throw. A row without a value field is
						// stored as null.
						tempConfigs.Add(key, value);
						reader.ReadMessageEnd(false);
					}
					break;
				}
				case 26:
				{
					// TriggerInfoIDs entry: the key comes from tag 8 and the nested list message
					// from tag 18. A missing key gives 0 and a missing value gives null.
					if (reader.ReadMessageStart())
					{
						int key = 0;CListInt32InnerMessage value = null;
						uint tag2;
						while ((tag2 = reader.ReadTag()) != 0)
						{
							switch (tag2)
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
						// Add throws if the same key appears twice.
						tempTriggerInfoIDs.Add(key, value);
						reader.ReadMessageEnd(false);
					}
					break;
				}
				case 34:
				{
					if (reader.ReadMessageStart())
					{
						// Packed encoding holds one length prefix followed by back-to-back
						// varints, so values are read until the nested limit instead of by tags.
						// For example, a payload of the three one-byte varints 1, 2 and 3 adds 1,
						// 2 and 3. Several field-4 blocks append to the same list.
						while (!reader.ReachedLimit)
						{
							int curTimePointsE;
							curTimePointsE = reader.ReadInt32();
							tempTimePoints.Add(curTimePointsE);
						}
						reader.ReadMessageEnd(false);
					}
					
					break;
				}
				case 42:
				{
					if (reader.ReadMessageStart())
					{
						// Here both key and value are plain varints: tag 8 is field 1 and tag 16
						// is field 2. Each defaults to 0 if absent.
						int key = 0;int value = 0;
						uint tag2;
						while ((tag2 = reader.ReadTag()) != 0)
						{
							switch (tag2)
							{   
								case 8:
								{
									key = reader.ReadInt32();
									break;
								}
								case 16:
								{
									value = reader.ReadInt32();
									break;
								}
								default:
								{
									reader.SkipLastField();
									break;
								}
							}   
						}
						// A repeated key throws from Add.
						tempPlayerUseCfgIds.Add(key, value);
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
			// Publishes the collected data. TimePoints gets an array copy so that it does not keep
			// a reference to the pooled list.
			Configs = tempConfigs;TriggerInfoIDs = tempTriggerInfoIDs;TimePoints = tempTimePoints.ToArray();PlayerUseCfgIds = tempPlayerUseCfgIds;}
		public static CTimeCycle Instance
		{
			get
			{
				// Built on first access and cached after that.
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}
		public static CTimeCycleCfg I(int typeID)
		{
			// Returns null when the ID is unknown or its entry had no value.
			return !Instance.Configs.TryGetValue(typeID, out var config) ? null : config;
		}
		/// <summary>
		/// Counts stored rows, not the CfgCount read from the file.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}   

		public static void Reload()
		{
			// Swaps in a freshly built table; earlier references still point at the old one.
			sInstance= CreateInstance(AssetPath);
		}
	}
}
