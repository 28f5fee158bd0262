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
 






namespace GameCommon.Cfg
{   
	///<summary>
    ///配置代码
	///</summary>
	public sealed class CTrapReward : ConfigBase<CTrapReward, CTrapRewardCfg, int>,  IConfig<CTrapRewardCfg, int>, ICfgBase, ICfgProtoBase
	{
		/// <summary>
		/// Asset path that Instance and Reload pass to CreateInstance.
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/TrapReward.bytes";
		public const string FileName = "TrapReward.bytes";
		private static CTrapReward sInstance;
		    public int CfgCount {get ; }
        public IReadOnlyDictionary<int, CTrapRewardCfg> Configs { get; }
        /// <summary>
        /// Top-level values read from fields 3 and 4. They stay 0 when the file leaves them out.
        /// </summary>
        public int MinID { get; }
        public int MaxID { get; }
        /// <summary>
        /// Reads tag 8 (count), 18 (row entry), 24 (MinID) and 32 (MaxID). Unknown tags are
        /// skipped.
        /// </summary>
        public CTrapReward(CodedInputStream reader)
		{
			CfgCount = 0;var tempConfigs = new System.Collections.Generic.Dictionary<int, CTrapRewardCfg>();
			MinID = 0;MaxID = 0;
			
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
				{
					CfgCount = reader.ReadInt32();
					// The dictionary is presized only while empty, so rows already read are not
					// lost.
					if (CfgCount > 0 && tempConfigs.Count == 0)
					{
						tempConfigs = new System.Collections.Generic.Dictionary<int, CTrapRewardCfg>(CfgCount);
					}
					break;
				}
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						// An entry missing its key gets 0, and one missing its value gets null.
						int key = 0;CTrapRewardCfg value = null;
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
										value = new CTrapRewardCfg(reader);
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
						// A repeated key makes Add throw and ends the load.
						tempConfigs.Add(key, value);
						reader.ReadMessageEnd(false);
					}
					break;
				}
				// Tag 24 is field 3 as a varint; tag 32 below is field 4. Each is written straight
				// into its property, and a repeated field overwrites the earlier value.
				case 24:
				{
					MinID = reader.ReadInt32();
					break;
				}
				case 32:
				{
					MaxID = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
				}
			}
			// Only Configs needs publishing here, since MinID and MaxID were set during the loop.
			Configs = tempConfigs;}
		public static CTrapReward Instance
		{
			get
			{
				// Built on first access and cached after that.
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}
		public static CTrapRewardCfg I(int typeID)
		{
			// Returns null when the ID is absent or its value was missing.
			return !Instance.Configs.TryGetValue(typeID, out var config) ? null : config;
		}
		/// <summary>
		/// Counts stored rows, which can differ from CfgCount.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}   

		public static void Reload()
		{
			// Replaces the cached table; earlier references keep the old one.
			sInstance= CreateInstance(AssetPath);
		}
	}
}
