/*
 * Reads the KVK cell-template table from a CodedInputStream into int-keyed CKVKCellTemplateCfg
 * rows, served through a static instance that Instance creates on first use from AssetPath and
 * Reload replaces. Each row carries numeric settings, a marker string, a packed Rule list and a
 * CaptureAffixInfos int-to-int map, all parsed by the row constructor on the reader the table
 * hands it, inside that row's map entry. The Name text is fetched from a key built from the row ID
 * and cached on first read.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{


	public sealed class CKVKCellTemplate : ConfigBase<CKVKCellTemplate, CKVKCellTemplateCfg, int>,IConfig<CKVKCellTemplateCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKCellTemplate.bytes";
		public const string FileName = "KVKCellTemplate.bytes";


		private static CKVKCellTemplate sInstance;
		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CKVKCellTemplateCfg> Configs { get; }

		public CKVKCellTemplate(CodedInputStream reader)
		{
			CfgCount = 0;
			var _Configs_0 = new Dictionary<int, CKVKCellTemplateCfg>();
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8:
						{
							// Declared row count. It presizes the dictionary, for example 300
							// gives capacity 300, but only while no entry has been added yet.
							CfgCount = reader.ReadInt32();
							if (CfgCount > 0 && _Configs_0.Count == 0)
							{
								_Configs_0 = new Dictionary<int, CKVKCellTemplateCfg>(CfgCount);
							}
							break;
						}
					case 18:
						{

							if (reader.ReadMessageStart())
							{
								int key = 0;
								CKVKCellTemplateCfg value = null;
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
													value = new CKVKCellTemplateCfg(reader);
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
								// Throws on a duplicate key. An entry without a row message stores
								// null.
								_Configs_0.Add(key, value);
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
		}

		public static CKVKCellTemplate Instance
		{
			get
			{
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}

		/// <summary>
		/// Returns null for an unknown ID.
		/// </summary>
		public static CKVKCellTemplateCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CKVKCellTemplateCfg cfg))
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
		/// Later Instance calls see the new table, while references taken earlier keep the old one.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}




	public sealed class CKVKCellTemplateCfg : ICfgProtoBase
	{
		/// <summary>
		/// Cache for Name, filled on its first read.
		/// </summary>
		private string mName;
		
		/// <summary>
		/// ID
		/// </summary>
		public int ID { get; }
		
		/// <summary>
		/// 类型
		/// </summary>
		public int Type { get; }
		
		/// <summary>
		/// 最大影响力
		/// </summary>
		public int MaxInfluence { get; }
		
		/// <summary>
		/// 价值(影响力?)
		/// </summary>
		public int Value { get; }
		
		/// <summary>
		/// 花费生命
		/// </summary>
		public int Cost { get; }
		
		/// <summary>
		/// 模型
		/// </summary>
		public int Model { get; }
		
		/// <summary>
		/// 显示旗帜
		/// </summary>
		[ClientOnly]
		public string DKMark { get; }
		
		/// <summary>
		/// 每日产出
		/// </summary>
		public int DailyOutput { get; }
		
		/// <summary>
		/// 迷雾消耗
		/// </summary>
		public int MistCost { get; }
		
		/// <summary>
		/// 占领奖励
		/// </summary>
		public int CaptureReward { get; }
		
		/// <summary>
		/// 占领积分
		/// </summary>
		public int CaptureScore { get; }
		
		/// <summary>
		/// 资源点校验
		/// </summary>
		[ClientOnly]
		public IReadOnlyList<int> Rule { get; }
		
		/// <summary>
		/// 占领词缀组
		/// </summary>
		public IReadOnlyDictionary<int, int> CaptureAffixInfos { get; }

		/// <summary>
		/// Fields absent from the data keep the defaults set below, and tags the switch does not
		/// list are skipped.
		/// </summary>
		public CKVKCellTemplateCfg(CodedInputStream reader)
		{
			DKMark = "";
			ID = 0;
			Type = 0;
			MaxInfluence = 0;
			Value = 0;
			Cost = 0;
			Model = 0;
			DKMark = "";
			DailyOutput = 0;
			MistCost = 0;
			CaptureReward = 0;
			CaptureScore = 0;
			using var _Rule_0 = ListPool<int>.Get(out var Rule_0);
			var _CaptureAffixInfos_0 = new Dictionary<int, int>();
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8: //ID
						{
							ID = reader.ReadInt32();
							break;
						}
					// Tags are the field number times 8 plus the wire type. So 16 is field 2 as a
					// varint, and 106 is field 13 length-delimited.
					case 16: //Type
						{
							Type = reader.ReadInt32();
							break;
						}
					case 32: //MaxInfluence
						{
							MaxInfluence = reader.ReadInt32();
							break;
						}
					case 40: //Value
						{
							Value = reader.ReadInt32();
							break;
						}
					case 48: //Cost
						{
							Cost = reader.ReadInt32();
							break;
						}
					case 56: //Model
						{
							Model = reader.ReadInt32();
							break;
						}
					case 66: //DKMark
						{
							DKMark = string.Intern(reader.ReadString());
							break;
						}
					case 72: //DailyOutput
						{
							DailyOutput = reader.ReadInt32();
							break;
						}
					case 80: //MistCost
						{
							MistCost = reader.ReadInt32();
							break;
						}
					case 88: //CaptureReward
						{
							CaptureReward = reader.ReadInt32();
							break;
						}
					case 96: //CaptureScore
						{
							CaptureScore = reader.ReadInt32();
							break;
						}
					// Packed list: values are read until the reader reaches the end of this field.
					case 106: //Rule
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var value = reader.ReadInt32();
									Rule_0.Add(value);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
					// Tag 114 is field 14. Each occurrence is one map entry, with the key at tag 8
					// and the value at tag 16.
					case 114: //CaptureAffixInfos
						{

							if (reader.ReadMessageStart())
							{
								int key = 0;
								int value = 0;
								// Reads until ReadTag returns 0 at the end of the entry. A missing
								// key or value stays 0, so an entry holding only value 7 maps 0 to
								// 7.
								while (reader.ReadTag() != 0)
								{
									switch (reader.LastTag)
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
								// Dictionary.Add throws if the same key appears in two entries of
								// one row.
								_CaptureAffixInfos_0.Add(key, value);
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
			// Rule is copied into an array before the pooled list's using scope ends. The map
			// needs no copy because it is a newly created dictionary.
			Rule = Rule_0.ToArray();
			CaptureAffixInfos = _CaptureAffixInfos_0;
		}
		
		/// <summary>
		/// Builds the key from ID; for example, ID 12 gives TXT_KVKCellTemplate_Name_12. The
		/// converted text is cached in mName.
		/// </summary>
		public string Name => mName ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_KVKCellTemplate_Name_{ID}"));
	}

}
