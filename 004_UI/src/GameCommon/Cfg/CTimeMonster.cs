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
	public sealed class CTimeMonster : ConfigBase<CTimeMonster, CTimeMonsterCfg, int>,  IConfig<CTimeMonsterCfg, int>, ICfgBase, ICfgProtoBase
	{
		/// <summary>
		/// Asset path that Instance and Reload pass to CreateInstance.
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/TimeMonster.bytes";
		public const string FileName = "TimeMonster.bytes";
		/// <summary>
		/// Cached table. It is null until Instance is first read and is replaced by Reload.
		/// </summary>
		private static CTimeMonster sInstance;
		    public int CfgCount {get ; }
        public IReadOnlyDictionary<int, CTimeMonsterCfg> Configs { get; }
        /// <summary>
        /// Reads the row count from tag 8 (field 1 varint) and one key/value row per tag 18 (field
        /// 2 length-delimited); any other tag is skipped.
        /// </summary>
        public CTimeMonster(CodedInputStream reader)
		{
			CfgCount = 0;var tempConfigs = new System.Collections.Generic.Dictionary<int, CTimeMonsterCfg>();
			
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
				{
					CfgCount = reader.ReadInt32();
					// The dictionary is presized only if nothing has been added yet, so earlier
					// rows are not thrown away.
					if (CfgCount > 0 && tempConfigs.Count == 0)
					{
						tempConfigs = new System.Collections.Generic.Dictionary<int, CTimeMonsterCfg>(CfgCount);
					}
					break;
				}
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						// An entry without a key gets 0, and one without a value gets null.
						int key = 0;CTimeMonsterCfg value = null;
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
										// The row constructor reads until ReadTag returns 0, so it
										// must sit between ReadMessageStart and ReadMessageEnd.
										value = new CTimeMonsterCfg(reader);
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
						// Add throws on a repeated key, which stops the load.
						tempConfigs.Add(key, value);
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
			Configs = tempConfigs;}
		public static CTimeMonster Instance
		{
			get
			{
				// Built lazily on first access.
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}
		public static CTimeMonsterCfg I(int typeID)
		{
			// Returns null when the ID is absent or its stored value is null.
			return !Instance.Configs.TryGetValue(typeID, out var config) ? null : config;
		}
		/// <summary>
		/// Counts stored rows, which may differ from CfgCount.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}   

		public static void Reload()
		{
			// Replaces the cached table; references obtained earlier keep the old object.
			sInstance= CreateInstance(AssetPath);
		}
	}
}
