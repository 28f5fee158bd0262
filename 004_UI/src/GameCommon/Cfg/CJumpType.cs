/*
 * Reads the jump-type table from a CodedInputStream into an int-keyed dictionary of CJumpTypeCfg
 * rows, plus a separate AllJumpType list, and serves it through a static instance created on first
 * use from AssetPath. Each row holds an ID and a behavior-tree path, parsed by the row constructor
 * within its map entry on the shared reader.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{


	public sealed class CJumpType : ConfigBase<CJumpType, CJumpTypeCfg, int>,IConfig<CJumpTypeCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/JumpType.bytes";
		public const string FileName = "JumpType.bytes";


		private static CJumpType sInstance;
		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CJumpTypeCfg> Configs { get; }
		/// <summary>
		/// Filled from field 3 (tag 26) as a packed int list. Nothing here checks it against the
		/// keys of Configs.
		/// </summary>
		public IReadOnlyList<int> AllJumpType { get; }

		public CJumpType(CodedInputStream reader)
		{
			CfgCount = 0;
			var _Configs_0 = new Dictionary<int, CJumpTypeCfg>();
			using var _AllJumpType_0 = ListPool<int>.Get(out var AllJumpType_0);
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8:
						{
							CfgCount = reader.ReadInt32();
							// Presizes the dictionary only while it is still empty.
							if (CfgCount > 0 && _Configs_0.Count == 0)
							{
								_Configs_0 = new Dictionary<int, CJumpTypeCfg>(CfgCount);
							}
							break;
						}
					case 18:
						{

							if (reader.ReadMessageStart())
							{
								int key = 0;
								CJumpTypeCfg value = null;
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
													value = new CJumpTypeCfg(reader);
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
								// A duplicate key makes Dictionary.Add throw, and an entry without
								// a key is stored under 0.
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
									AllJumpType_0.Add(value);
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
			AllJumpType = AllJumpType_0.ToArray();
		}

		public static CJumpType Instance
		{
			get
			{
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}

		/// <summary>
		/// Returns null when the ID is not in the table.
		/// </summary>
		public static CJumpTypeCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CJumpTypeCfg cfg))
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
			sInstance = CreateInstance(AssetPath);
		}
	}




	public sealed class CJumpTypeCfg : ICfgProtoBase
	{
		/// <summary>
		/// 跳转ID
		/// </summary>
		public int ID { get; }
		
		/// <summary>
		/// 行为树路径
		/// </summary>
		public string BehaviorTree { get; } = "";

		/// <summary>
		/// Tag 8 is ID (field 1, varint) and tag 18 is the path (field 2, string); every other tag
		/// is skipped. Absent fields stay 0 and empty.
		/// </summary>
		public CJumpTypeCfg(CodedInputStream reader)
		{
			ID = 0;
			BehaviorTree = "";
			while (reader.ReadTag() != 0)
			{
				switch (reader.LastTag)
				{
					case 8: //ID
						{
							ID = reader.ReadInt32();
							break;
						}
					case 18: //BehaviorTree
						{
							// Interning lets rows with the same path share one string instance.
							BehaviorTree = string.Intern(reader.ReadString());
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
	}

}
