/*
 * Loads the idle fish table from its protobuf asset and builds three lookups in one pass over the
 * stream: fish rows by id (field 2), CFishTypeInfos by fish type (field 3) and CQualityInfos by
 * quality (field 4). Each entry is a nested message whose field 1 is the key and field 2 the
 * value, and the value is built by its own type's constructor from the same reader. Field 1
 * optionally presizes the row dictionary. The static helpers load the table through Instance on
 * first use and look rows up in Configs only.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CIdleFish : ConfigBase<CIdleFish, CIdleFishCfg, int>,
		IConfig<CIdleFishCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/IdleFish.bytes";
		public const string FileName = "IdleFish.bytes";

		private static CIdleFish sInstance;

		/// <summary>
		/// configCount
		/// </summary>
		public int CfgCount { get; }

		/// <summary>
		/// IdleFish list
		/// </summary>
		public IReadOnlyDictionary<int, CIdleFishCfg> Configs { get; }

		/// <summary>
		/// key:鱼类型
		/// value:鱼类型对应的配置
		/// </summary>
		public IReadOnlyDictionary<int,CFishTypeInfos> FishTypeInfos {get; }

		/// <summary>
		/// key:鱼品质
		/// value:鱼品质对应的配置
		/// </summary>
		public IReadOnlyDictionary<int,CQualityInfos> QualityInfos {get; }

        #region Init
        public CIdleFish(CodedInputStream reader)
		{
			CfgCount = 0;
			
			Dictionary<int, CIdleFishCfg> _tempCfg = new Dictionary<int, CIdleFishCfg>();
				Dictionary<int,CFishTypeInfos> _tempFishTypeInfos = new Dictionary<int,CFishTypeInfos>();

				Dictionary<int,CQualityInfos> _tempQualityInfos = new Dictionary<int,CQualityInfos>();

                
				uint tag;//用来接后序遍历读取的tag信息
				while ((tag = reader.ReadTag()) != 0)//读取tag
				{

					switch (tag)//判断tag信息
					{

						// A positive count read while no rows are stored presizes the row
						// dictionary, e.g. 40 gives capacity 40. The other two dictionaries are
						// never presized.
						case 8u://tag ： configCount
							CfgCount = reader.ReadInt32();
							if (CfgCount > 0 && _tempCfg.Count == 0)
							{
								_tempCfg = new Dictionary<int, CIdleFishCfg>(CfgCount);
							}
							break;
						// A missing key reads as 0 and a missing row as null. A duplicate key
						// makes Add throw and stops the load.
						case 18u://tag ： IdleFish list
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CIdleFishCfg _value = null;
								uint entryTag;//用来接后序遍历读取的tag信息
								while ((entryTag = reader.ReadTag()) != 0)//读取tag
								{
									switch (entryTag)//判断tag信息
									{
										case 8u:
											_key = reader.ReadInt32();
											break;
										case 18u:
											if (reader.ReadMessageStart())//检测到内容开头
											{
												_value = new CIdleFishCfg(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								_tempCfg.Add(_key, _value);
								reader.ReadMessageEnd(false);
							}
							break;
						// Same entry layout: the value's constructor is handed the reader after
						// ReadMessageStart returns true, then ReadMessageEnd follows, in the same
						// order as for rows.
						case 26u://tag ： key:鱼类型
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CFishTypeInfos _value = null;
								uint entryTag;//用来接后序遍历读取的tag信息
								while ((entryTag = reader.ReadTag()) != 0)//读取tag
								{
									switch (entryTag)//判断tag信息
									{
										case 8u:
											_key = reader.ReadInt32();
											break;
										case 18u:
											if (reader.ReadMessageStart())//检测到内容开头
											{
												_value = new CFishTypeInfos(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								_tempFishTypeInfos.Add(_key, _value);
								reader.ReadMessageEnd(false);
							}
							break;
						// Quality entries follow the same layout, and a key repeated across
						// entries throws as above.
						case 34u://tag ： key:鱼品质
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CQualityInfos _value = null;
								uint entryTag;//用来接后序遍历读取的tag信息
								while ((entryTag = reader.ReadTag()) != 0)//读取tag
								{
									switch (entryTag)//判断tag信息
									{
										case 8u:
											_key = reader.ReadInt32();
											break;
										case 18u:
											if (reader.ReadMessageStart())//检测到内容开头
											{
												_value = new CQualityInfos(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								_tempQualityInfos.Add(_key, _value);
								reader.ReadMessageEnd(false);
							}
							break;
						default:
							reader.SkipLastField();
							break;
					}
				}
				
				// The dictionaries are exposed directly through read-only interfaces, and nothing
				// adds to them after the constructor.
				Configs = _tempCfg;
					FishTypeInfos=_tempFishTypeInfos;

					QualityInfos=_tempQualityInfos;
			}
			
        #endregion

        #region Helper
        public static CIdleFish Instance
		{
			get
			{
                return sInstance ?? (sInstance = ConfigBase<CIdleFish, CIdleFishCfg, int>.CreateInstance(
					AssetPath));
            }
		}

		/// <summary>
		/// Looks only in Configs; fish type and quality data are read through the instance
		/// properties instead.
		/// </summary>
		public static CIdleFishCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CIdleFishCfg cfg))
			{
				return null;
			}

			return cfg;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// Replaces the cached instance with a fresh parse, so all three lookups are rebuilt
		/// together.
		/// </summary>
		public static void Reload()
		{
			sInstance = ConfigBase<CIdleFish,CIdleFishCfg,int>.CreateInstance(AssetPath);
		}
		#endregion
	}
}
