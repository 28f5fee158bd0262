/*
 * Reads a table of item-obtain rows from a CodedInputStream into an int-keyed dictionary of
 * CItemObtainCfg and serves it through a static instance that Instance creates on first use via
 * CreateInstance with AssetPath. The table constructor reads a declared count and repeated map
 * entries, handing the same reader to the CItemObtainCfg constructor for each row, which must stop
 * inside that entry before the table loop resumes. Static I, Count and ContainsKey all go through
 * Instance, so whichever runs first creates the table, and Reload swaps in a new one.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{


	public sealed class CItemObtain : ConfigBase<CItemObtain, CItemObtainCfg, int>,IConfig<CItemObtainCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ItemObtain.bytes";
		public const string FileName = "ItemObtain.bytes";


		private static CItemObtain sInstance;
		/// <summary>
		/// Row count as stated by the data (field 1). It stays 0 when absent and can differ from
		/// Count, which counts the entries actually added.
		/// </summary>
		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CItemObtainCfg> Configs { get; }

		public CItemObtain(CodedInputStream reader)
		{
			CfgCount = 0;
			var _Configs_0 = new Dictionary<int, CItemObtainCfg>();
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8:
						{
							CfgCount = reader.ReadInt32();
							// Presizes the dictionary once the count is known; for example, 120
							// gives capacity 120. It is replaced only while still empty, so
							// entries parsed before a late count are kept.
							if (CfgCount > 0 && _Configs_0.Count == 0)
							{
								_Configs_0 = new Dictionary<int, CItemObtainCfg>(CfgCount);
							}
							break;
						}
					// Tag 18 is field 2, length-delimited: one map entry holding a key at tag 8
					// and a row message at tag 18.
					case 18:
						{

							if (reader.ReadMessageStart())
							{
								int key = 0;
								CItemObtainCfg value = null;
								// Reads entry fields until ReadTag returns 0 at the end of the
								// entry. A missing key stays 0 and a missing row stays null.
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
													value = new CItemObtainCfg(reader);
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
								// Dictionary.Add throws on a duplicate key, so two entries with
								// the same ID stop the table from loading.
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

		public static CItemObtain Instance
		{
			get
			{
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}

		/// <summary>
		/// Returns null for an unknown ID, so callers must check the result before reading fields.
		/// </summary>
		public static CItemObtainCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CItemObtainCfg cfg))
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
		/// Later Instance calls see the new table, while rows fetched earlier still belong to the
		/// old one.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}




	public sealed class CItemObtainCfg : ICfgProtoBase
	{
		/// <summary>
		/// 获取方式ID
		/// </summary>
		public int ID { get; }
		
		/// <summary>
		/// 组获取方式界面排序
		/// </summary>
		public int Sort { get; }
		
		/// <summary>
		/// 组获取方式界面显示，详见枚举ItemObtainType
		/// </summary>
		public int ObtainType { get; }
		
		/// <summary>
		/// 显示顺序
		/// </summary>
		public IReadOnlyList<int> Value { get; }
		
		/// <summary>
		/// 获取的中间界面图标
		/// </summary>
		public string ObtainIcon { get; }
		
		/// <summary>
		/// 跳转界面test
		/// </summary>
		public int JumpType { get; }
		
		/// <summary>
		/// 功能解锁ID
		/// </summary>
		public int FunctionUnlockID { get; }
		
		/// <summary>
		/// 未拥有时是否以Tip提示方式显示
		/// </summary>
		public bool Prompt { get; }
		
		/// <summary>
		/// 开始打包的资源列表。方便一次修改
		/// </summary>
		public IReadOnlyList<int> PackBegin { get; }
		
		/// <summary>
		/// 排除的资源列表。方便一次修改
		/// </summary>
		public IReadOnlyList<int> PackExclusion { get; }

		/// <summary>
		/// Fields absent from the row keep the defaults set here: 0, an empty string, false and
		/// empty lists. SkipLastField passes over any tag the switch does not list.
		/// </summary>
		public CItemObtainCfg(CodedInputStream reader)
		{
			ObtainIcon = "";
			ID = 0;
			Sort = 0;
			ObtainType = 0;
			using var _Value_0 = ListPool<int>.Get(out var Value_0);
			ObtainIcon = "";
			JumpType = 0;
			FunctionUnlockID = 0;
			Prompt = false;
			using var _PackBegin_0 = ListPool<int>.Get(out var PackBegin_0);
			using var _PackExclusion_0 = ListPool<int>.Get(out var PackExclusion_0);
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8: //ID
						{
							ID = reader.ReadInt32();
							break;
						}
					case 24: //Sort
						{
							Sort = reader.ReadInt32();
							break;
						}
					case 32: //ObtainType
						{
							ObtainType = reader.ReadInt32();
							break;
						}
					// Tag 42 is field 5, length-delimited: a packed int list read until the reader
					// reaches the limit of that field.
					case 42: //Value
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var value = reader.ReadInt32();
									Value_0.Add(value);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 50: //ObtainIcon
						{
							ObtainIcon = string.Intern(reader.ReadString());
							break;
						}
					case 72: //JumpType
						{
							JumpType = reader.ReadInt32();
							break;
						}
					case 80: //FunctionUnlockID
						{
							FunctionUnlockID = reader.ReadInt32();
							break;
						}
					case 88: //Prompt
						{
							Prompt = reader.ReadBool();
							break;
						}
					case 98: //PackBegin
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var value = reader.ReadInt32();
									PackBegin_0.Add(value);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 106: //PackExclusion
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var value = reader.ReadInt32();
									PackExclusion_0.Add(value);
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
			// The pooled lists live only for this constructor's using scope, so their contents are
			// copied into arrays first.
			Value = Value_0.ToArray();
			PackBegin = PackBegin_0.ToArray();
			PackExclusion = PackExclusion_0.ToArray();
		}
		
		private string mObtainName;
		/// <summary>
		/// Builds the text key from ID; for example, ID 5 gives TXT_ItemObtain_ObtainName_5. The
		/// converted result is cached, though a null result would be rebuilt on the next read.
		/// </summary>
		public string ObtainName => mObtainName ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ItemObtain_ObtainName_{ID}"));
		
		private string mObtainDesc;
		public string ObtainDesc => mObtainDesc ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ItemObtain_ObtainDesc_{ID}"));
	}

}
