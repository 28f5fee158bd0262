/*
 * Reads the KVK echo-monster level table from a CodedInputStream into int-keyed
 * CKVKEchoMonsterLevelCfg rows plus a SortIds list, served by a static instance that Instance
 * creates on first use from AssetPath. Each row holds a group, a challenge count, a reward and two
 * icon strings, parsed by the row constructor within its map entry on the shared reader. Lookups
 * all go through Instance, and Reload replaces it. The Level text is fetched from a key built from
 * the row ID and cached.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{


	public sealed class CKVKEchoMonsterLevel : ConfigBase<CKVKEchoMonsterLevel, CKVKEchoMonsterLevelCfg, int>,IConfig<CKVKEchoMonsterLevelCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKEchoMonsterLevel.bytes";
		public const string FileName = "KVKEchoMonsterLevel.bytes";


		private static CKVKEchoMonsterLevel sInstance;
		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CKVKEchoMonsterLevelCfg> Configs { get; }
		/// <summary>
		/// Packed ints from field 3 (tag 26), kept in the order they are read. Nothing checks them
		/// against Configs.
		/// </summary>
		public IReadOnlyList<int> SortIds { get; }

		public CKVKEchoMonsterLevel(CodedInputStream reader)
		{
			CfgCount = 0;
			var _Configs_0 = new Dictionary<int, CKVKEchoMonsterLevelCfg>();
			using var _SortIds_0 = ListPool<int>.Get(out var SortIds_0);
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8:
						{
							CfgCount = reader.ReadInt32();
							// Presizes the dictionary only while it is empty, so entries read
							// before the count are kept.
							if (CfgCount > 0 && _Configs_0.Count == 0)
							{
								_Configs_0 = new Dictionary<int, CKVKEchoMonsterLevelCfg>(CfgCount);
							}
							break;
						}
					case 18:
						{

							if (reader.ReadMessageStart())
							{
								int key = 0;
								CKVKEchoMonsterLevelCfg value = null;
								while (reader.ReadTag() != 0)
								{
									switch (reader.LastTag)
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
													value = new CKVKEchoMonsterLevelCfg(reader);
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
								// A duplicate key makes Add throw, and a missing key stores the
								// row under 0.
								_Configs_0.Add(key, value);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 26:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var value = reader.ReadInt32();
									SortIds_0.Add(value);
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
			Configs = _Configs_0;
			// Copied into an array before the pooled list's using scope ends with the constructor.
			SortIds = SortIds_0.ToArray();
		}

		public static CKVKEchoMonsterLevel Instance
		{
			get
			{
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}

		/// <summary>
		/// Returns null when the ID is absent.
		/// </summary>
		public static CKVKEchoMonsterLevelCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CKVKEchoMonsterLevelCfg cfg))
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
		/// Replaces the instance; references taken earlier keep the previous table.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}




	public sealed class CKVKEchoMonsterLevelCfg : ICfgProtoBase
	{
		/// <summary>
		/// id
		/// </summary>
		public int ID { get; }
		
		/// <summary>
		/// 同一个等级组的曜界怪物怪物计数加在同一起
		/// </summary>
		public int GroupID { get; }
		
		/// <summary>
		/// 挑战应战次数
		/// </summary>
		public int MonsterChallengeTimes { get; }
		
		/// <summary>
		/// 奖励
		/// </summary>
		public int Reward { get; }
		
		/// <summary>
		/// 等级图片
		/// </summary>
		[ClientOnly]
		public string DKDifficultyIcon { get; } = "";
		
		/// <summary>
		/// 地图图片
		/// </summary>
		[ClientOnly]
		public string DKMapIcon { get; } = "";

		/// <summary>
		/// Reads fields until ReadTag returns 0 at the end of the row message. Tags 40 and 48 are
		/// fields 5 and 6 as varints, 58 and 66 are the strings of fields 7 and 8, and any other
		/// tag is skipped.
		/// </summary>
		public CKVKEchoMonsterLevelCfg(CodedInputStream reader)
		{
			ID = 0;
			GroupID = 0;
			MonsterChallengeTimes = 0;
			Reward = 0;
			DKDifficultyIcon = "";
			DKMapIcon = "";
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8: //ID
						{
							ID = reader.ReadInt32();
							break;
						}
					case 16: //GroupID
						{
							GroupID = reader.ReadInt32();
							break;
						}
					case 40: //MonsterChallengeTimes
						{
							MonsterChallengeTimes = reader.ReadInt32();
							break;
						}
					case 48: //Reward
						{
							Reward = reader.ReadInt32();
							break;
						}
					case 58: //DKDifficultyIcon
						{
							// Interned so rows with the same icon path share one string.
							DKDifficultyIcon = string.Intern(reader.ReadString());
							break;
						}
					case 66: //DKMapIcon
						{
							DKMapIcon = string.Intern(reader.ReadString());
							break;
						}
					default:
						{
							reader.SkipLastField();
							break;
						}
				}
			}
		}
		
		private string mLevel;
		/// <summary>
		/// Builds the key from ID; for example, ID 3 gives TXT_KVKEchoMonsterLevel_Level_3. The
		/// converted text is cached in mLevel after the first read.
		/// </summary>
		public string Level => mLevel ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_KVKEchoMonsterLevel_Level_{ID}"));
	}

}
