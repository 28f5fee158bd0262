/*
 * Decodes the daily-task table from a protobuf-style stream into a dictionary of CDailyTaskCfg
 * rows keyed by int, and exposes it through a lazily loaded singleton. A count field that precedes
 * all rows presizes the dictionary, and unknown tags are skipped. I, Count and ContainsKey all
 * read through Instance, and Reload swaps in a freshly read table.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CDailyTask : ConfigBase<CDailyTask, CDailyTaskCfg, int>, IConfig<CDailyTaskCfg, int>
	{
		public int CfgCount { get; } = 0;
		public IReadOnlyDictionary<int,CDailyTaskCfg> Configs { get; }
		
		
		/// <param name="reader">Binary Stream Reader.</param>
		public CDailyTask(CodedInputStream reader)
		{
			{
				this.CfgCount = 0;
				Dictionary<int,CDailyTaskCfg> value12AsRawType = new Dictionary<int,CDailyTaskCfg>();
				while (reader.ReadTag() != 0)
				{
					switch ((int)reader.LastTag)
					{
					case 8 :
					{
						this.CfgCount = reader.ReadInt32();
						// Presizing is skipped once any row has been read, so a late count never
						// discards rows.
						if (this.CfgCount > 0 && value12AsRawType.Count == 0)
						{
							value12AsRawType = new Dictionary<int,CDailyTaskCfg>(this.CfgCount);
						}
					}
					break;
					case 18 :
					{
						if (reader.ReadMessageStart() == false) break;
						{
							int key17;
							CDailyTaskCfg value17;
							key17 = 0;
							// A missing key or value leaves 0 or null and the pair is still added;
							// a duplicate key makes Add throw.
							value17 = null;
							while (reader.ReadTag() != 0)
							{
								switch ((int)reader.LastTag)
								{
								case 8 :
									key17 = reader.ReadInt32();
									break;
								case 18 :
								{
									if (reader.ReadMessageStart() == false) break;
									value17 = new CDailyTaskCfg(reader);
									reader.ReadMessageEnd(false);
								}
								break;
								default :
									reader.SkipLastField();
									break;
								}
							}
							value12AsRawType.Add(key17, value17);
							reader.ReadMessageEnd(false);
						}
					}
					break;
					default :
						reader.SkipLastField();
					break;
					}
				}
				this.Configs = value12AsRawType;
			}
		}
		
		public const string AssetPath = "Assets/Res/Config/ProtoGen/DailyTask.bytes";
		public const string FileName = "DailyTask.bytes";
		private static CDailyTask sInstance;
		
		/// <summary>Singleton</summary>
		public static CDailyTask Instance => sInstance ??= CreateInstance(AssetPath);
		
		/// <summary>
		/// Returns null for an unknown typeID instead of throwing.
		/// </summary>
		public static CDailyTaskCfg I(int typeID)
		{
			if (Instance.Configs.TryGetValue(typeID, out CDailyTaskCfg v) == false) return null;
			return v;
		}
		
		public static int Count => Instance.Configs.Count;
		
		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}
		
		/// <summary>
		/// Replaces the cached table; rows already handed out keep the old values.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
