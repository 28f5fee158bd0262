using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHeroStickers : ConfigBase<CHeroStickers, CHeroStickersCfg, int>,
		IConfig<CHeroStickersCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroStickers.bytes";
		public const string FileName = "HeroStickers.bytes";

		private static CHeroStickers sInstance;

		/// <summary>
		/// configCount
		/// </summary>
		public int CfgCount { get; }

		/// <summary>
		/// HeroStickers list
		/// </summary>
		public IReadOnlyDictionary<int, CHeroStickersCfg> Configs { get; }

		/// <summary>
		/// 排序因子: ID
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public IReadOnlyList<int> SortIdList {get; }

		/// <summary>
		/// 每个英雄需要展示的卡片快捷表
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public IReadOnlyDictionary<int,CListInt32InnerMessage> Hero2SortIdList {get; }

        #region Init
        public CHeroStickers(CodedInputStream reader)
		{
			CfgCount = 0;
			
			Dictionary<int, CHeroStickersCfg> _tempCfg = new Dictionary<int, CHeroStickersCfg>();
			using (ListPool<int>.Get(out List<int> _tempSortIdList))
			{
				Dictionary<int,CListInt32InnerMessage> _tempHero2SortIdList = new Dictionary<int,CListInt32InnerMessage>();

                
				uint tag;//用来接后序遍历读取的tag信息
				while ((tag = reader.ReadTag()) != 0)//读取tag
				{

					switch (tag)//判断tag信息
					{

						case 8u://tag ： configCount
							CfgCount = reader.ReadInt32();
							if (CfgCount > 0 && _tempCfg.Count == 0)
							{
								_tempCfg = new Dictionary<int, CHeroStickersCfg>(CfgCount);
							}
							break;
						case 18u://tag ： HeroStickers list
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CHeroStickersCfg _value = null;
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
												_value = new CHeroStickersCfg(reader);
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
#if !IGNORE_CLIENT_ONLY_DATA
						case 26u://tag ： 排序因子: ID
							if (reader.ReadMessageStart())//检测到内容开头
							{
								while (!reader.ReachedLimit)//读取到最后也没有遇到当前结尾标记
								{
									int _;
									_ = reader.ReadInt32();//读取元素
									_tempSortIdList.Add(_);
								}
								reader.ReadMessageEnd(false);
							}
							break;
#endif
#if !IGNORE_CLIENT_ONLY_DATA
						case 34u://tag ： 每个英雄需要展示的卡片快捷表
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CListInt32InnerMessage _value = null;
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
												_value = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								_tempHero2SortIdList.Add(_key, _value);
								reader.ReadMessageEnd(false);
							}
							break;
#endif
						default:
							reader.SkipLastField();
							break;
					}
				}
				
				Configs = _tempCfg;
				SortIdList=_tempSortIdList.ToArray();
				Hero2SortIdList=_tempHero2SortIdList;
			}
			
		}
        #endregion

        #region Helper
        public static CHeroStickers Instance
		{
			get
			{
                return sInstance ?? (sInstance = ConfigBase<CHeroStickers, CHeroStickersCfg, int>.CreateInstance(
					AssetPath));
            }
		}

		public static CHeroStickersCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CHeroStickersCfg cfg))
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

		public static void Reload()
		{
			sInstance = ConfigBase<CHeroStickers,CHeroStickersCfg,int>.CreateInstance(AssetPath);
		}
		#endregion
	}
}
