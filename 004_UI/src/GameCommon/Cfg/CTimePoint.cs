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
	public sealed class CTimePoint : ConfigBase<CTimePoint, CTimePointCfg, int>,  IConfig<CTimePointCfg, int>, ICfgBase, ICfgProtoBase
	{
		/// <summary>
		/// Asset path that Instance and Reload pass to CreateInstance.
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/TimePoint.bytes";
		public const string FileName = "TimePoint.bytes";
		private static CTimePoint sInstance;
		    public int CfgCount {get ; }
        /// <summary>
        /// Rows keyed by the int read from each entry's tag 8.
        /// </summary>
        public IReadOnlyDictionary<int, CTimePointCfg> Configs { get; }
        /// <summary>
        /// Ints read from field 3 in packed form; the list is empty if the field is absent.
        /// </summary>
        public IReadOnlyList<int> ClockIDs { get; }
        /// <summary>
        /// Reads tag 8 (row count), tag 18 (one key/value row) and tag 26 (a packed block of
        /// ClockIDs). Anything else is skipped.
        /// </summary>
        public CTimePoint(CodedInputStream reader)
		{
			CfgCount = 0;var tempConfigs = new System.Collections.Generic.Dictionary<int, CTimePointCfg>();
			// Pooled list that collects ClockIDs. Its using scope ends when the constructor
			// returns, so the values are copied into an array at the end.
			using var __ClockIDs_scope = GameCommon.Pool.ListPool<int>.Get(out var tempClockIDs); 
			
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
				{
					CfgCount = reader.ReadInt32();
					// The dictionary is presized only while it is still empty; a count of zero or
					// below keeps the default dictionary.
					if (CfgCount > 0 && tempConfigs.Count == 0)
					{
						tempConfigs = new System.Collections.Generic.Dictionary<int, CTimePointCfg>(CfgCount);
					}
					break;
				}
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						int key = 0;CTimePointCfg value = null;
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
										value = new CTimePointCfg(reader);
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
						// Add throws on a duplicate key. A missing value field stores null.
						tempConfigs.Add(key, value);
						reader.ReadMessageEnd(false);
					}
					break;
				}
				case 26:
				{
					if (reader.ReadMessageStart())
					{
						// Packed values have no per-item tags, so the loop reads varints until the
						// nested limit is reached. Repeated field-3 blocks append in order.
						while (!reader.ReachedLimit)
						{
							int curClockIDsE;
							curClockIDsE = reader.ReadInt32();
							tempClockIDs.Add(curClockIDsE);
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
			// ToArray copies the pooled list's contents, so ClockIDs does not keep a reference to
			// the pooled list.
			Configs = tempConfigs;ClockIDs = tempClockIDs.ToArray();}
		public static CTimePoint Instance
		{
			get
			{
				// Built on first access and cached after that.
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}
		public static CTimePointCfg I(int typeID)
		{
			// Returns null for an unknown ID or for an entry stored without a value.
			return !Instance.Configs.TryGetValue(typeID, out var config) ? null : config;
		}
		/// <summary>
		/// Counts stored rows, not the declared CfgCount.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}   

		public static void Reload()
		{
			// Builds a new table; callers holding the previous Instance keep the old data.
			sInstance= CreateInstance(AssetPath);
		}
	}
}
