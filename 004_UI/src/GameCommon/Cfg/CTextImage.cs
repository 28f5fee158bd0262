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
	public sealed class CTextImage : ConfigBase<CTextImage, CTextImageCfg, int>,  IConfig<CTextImageCfg, int>, ICfgBase, ICfgProtoBase
	{
		/// <summary>
		/// Asset path that Instance and Reload pass to CreateInstance; FileName holds the same file
		/// name without its folder.
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/TextImage.bytes";
		public const string FileName = "TextImage.bytes";
		/// <summary>
		/// Cached table. It stays null until Instance is first read, and Reload replaces it as a
		/// whole.
		/// </summary>
		private static CTextImage sInstance;
		    public int CfgCount {get ; }
        public IReadOnlyDictionary<int, CTextImageCfg> Configs { get; }
        /// <summary>
        /// Parses the whole table from the stream. Tags follow protobuf's (field &lt;&lt; 3) | wire
        /// type rule, so 8 is field 1 as a varint (the declared row count) and 18 is field 2 as a
        /// length-delimited key/value entry. Any other tag is skipped, so extra fields do not stop
        /// loading.
        /// </summary>
        public CTextImage(CodedInputStream reader)
		{
			CfgCount = 0;var tempConfigs = new System.Collections.Generic.Dictionary<int, CTextImageCfg>();
			
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8:
				{
					CfgCount = reader.ReadInt32();
					// The dictionary is presized only while it is still empty, so entries read
					// before the count are kept. For example, a count of 120 gives capacity 120,
					// while a count of zero or below keeps the default dictionary.
					if (CfgCount > 0 && tempConfigs.Count == 0)
					{
						tempConfigs = new System.Collections.Generic.Dictionary<int, CTextImageCfg>(CfgCount);
					}
					break;
				}
				case 18:
				{
					if (reader.ReadMessageStart())
					{
						// If an entry leaves out a field, it keeps these defaults: key 0 and value
						// null.
						int key = 0;CTextImageCfg value = null;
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
										// must run between ReadMessageStart and ReadMessageEnd,
										// which bracket the nested row.
										value = new CTextImageCfg(reader);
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
						// Dictionary.Add throws on a duplicate key, so two entries with the same
						// key abort the load. An entry without a value field is stored as null.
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
		public static CTextImage Instance
		{
			get
			{
				// The table is built on first access; later reads return the cached object.
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}
		public static CTextImageCfg I(int typeID)
		{
			// Returns null for an unknown ID, and also for a key whose entry had no value.
			return !Instance.Configs.TryGetValue(typeID, out var config) ? null : config;
		}
		/// <summary>
		/// Counts the entries actually stored, which can differ from CfgCount as written in the
		/// file.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}   

		/// <summary>
		/// Builds a new table and swaps it in. References taken from Instance earlier still point
		/// at the previous object.
		/// </summary>
		public static void Reload()
		{
			sInstance= CreateInstance(AssetPath);
		}
	}
}
