/*
 * Loads the hero talent table from its protobuf-encoded asset into an id-keyed dictionary of
 * CHeroTalentCfg rows and exposes it through a lazily created static instance. The constructor
 * treats field 1 as a presizing count and field 2 as repeated map entries. The static helpers all
 * route through Instance, so whichever is called first performs the load.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHeroTalent : ConfigBase<CHeroTalent, CHeroTalentCfg, int>,
		IConfig<CHeroTalentCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroTalent.bytes";
		public const string FileName = "HeroTalent.bytes";

		private static CHeroTalent sInstance;

		/// <summary>
		/// configCount
		/// </summary>
		public int CfgCount { get; }

		/// <summary>
		/// HeroTalent list
		/// </summary>
		public IReadOnlyDictionary<int, CHeroTalentCfg> Configs { get; }

        #region Init
        public CHeroTalent(CodedInputStream reader)
		{
			CfgCount = 0;
			
			Dictionary<int, CHeroTalentCfg> _tempCfg = new Dictionary<int, CHeroTalentCfg>();

                
				uint tag;//用来接后序遍历读取的tag信息
				while ((tag = reader.ReadTag()) != 0)//读取tag
				{

					switch (tag)//判断tag信息
					{

						// A positive count seen before any row presizes the dictionary; a count
						// arriving after rows changes nothing but CfgCount.
						case 8u://tag ： configCount
							CfgCount = reader.ReadInt32();
							if (CfgCount > 0 && _tempCfg.Count == 0)
							{
								_tempCfg = new Dictionary<int, CHeroTalentCfg>(CfgCount);
							}
							break;
						// Each entry holds the key in inner field 1 and the row in inner field 2.
						// A duplicate key makes Add throw, and a missing row is stored as null.
						case 18u://tag ： HeroTalent list
							if (reader.ReadMessageStart())//检测到内容开头
							{
								int _key = 0;
								CHeroTalentCfg _value = null;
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
												_value = new CHeroTalentCfg(reader);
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
						default:
							reader.SkipLastField();
							break;
					}
				}
				
				Configs = _tempCfg;
			}
			
        #endregion

        #region Helper
        public static CHeroTalent Instance
		{
			get
			{
                return sInstance ?? (sInstance = ConfigBase<CHeroTalent, CHeroTalentCfg, int>.CreateInstance(
					AssetPath));
            }
		}

		/// <summary>
		/// Yields null for unknown ids, so callers must check the result.
		/// </summary>
		public static CHeroTalentCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CHeroTalentCfg cfg))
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
		/// Swaps in a freshly loaded table; rows fetched before the call still belong to the old
		/// one.
		/// </summary>
		public static void Reload()
		{
			sInstance = ConfigBase<CHeroTalent,CHeroTalentCfg,int>.CreateInstance(AssetPath);
		}
		#endregion
	}
}
