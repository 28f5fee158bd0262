/*
 * Loads the GuideTask table from its asset into two read-only int-keyed dictionaries: the
 * CGuideTaskCfg rows and TaskGroupIDsLookup, whose values are CListInt32InnerMessage lists. The
 * outer loop reads field 1 as the row count, field 2 as row entries and field 3 as lookup entries.
 * Each entry is a nested message with an int key in its field 1 and the value in its field 2.
 * TaskGroupIDsLookup is taken from the asset as stored, not computed here from the rows' TaskGroup
 * values. Static accessors load through Instance on first use.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideTask : ConfigBase<CGuideTask, CGuideTaskCfg, int>, IConfig<CGuideTaskCfg, int>
	{
		public const string AssetPath = @"Assets/Res/Config/ProtoGen/GuideTask.bytes";

		public const string FileName = @"GuideTask.bytes";

		private static CGuideTask sInstance;
		public int CfgCount
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CGuideTaskCfg> Configs
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CListInt32InnerMessage> TaskGroupIDsLookup
		{
			get; private set;
		}

		public CGuideTask(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CGuideTaskCfg> configs = new Dictionary<int, CGuideTaskCfg>();
			Dictionary<int, CListInt32InnerMessage> taskGroupIDsLookup = new Dictionary<int, CListInt32InnerMessage>();

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						// The count presizes only the rows dictionary, and only while it is still
						// empty, so a count after the first entry leaves it as it is; the lookup
						// dictionary is never presized.
						if (CfgCount > 0 && configs.Count == 0) 
						{
							configs = new Dictionary<int, CGuideTaskCfg>(this.CfgCount);
						}
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CGuideTaskCfg value = default(CGuideTaskCfg);
							uint tag2;
							while((tag2 = reader.ReadTag()) != 0)
							{ 
								switch (tag2)
								{
									case 8:
										key = reader.ReadInt32();
										break;
									case 18:
										if (reader.ReadMessageStart())
										{
											value = new CGuideTaskCfg(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}


							}
							configs.Add(key, value);
							reader.ReadMessageEnd(false);
						}
						break;
					case 26:
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CListInt32InnerMessage value = default(CListInt32InnerMessage);
							uint tag2;
							while((tag2 = reader.ReadTag()) != 0)
							{ 
								switch (tag2)
								{
									case 8:
										key = reader.ReadInt32();
										break;
									case 18:
										if (reader.ReadMessageStart())
										{
											value = new CListInt32InnerMessage(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}


							}
							// A repeated key makes Add throw and abort the load; an entry lacking
							// field 1 is filed under key 0, and one lacking a value stores null.
							taskGroupIDsLookup.Add(key, value);
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			this.Configs = configs;
			this.TaskGroupIDsLookup = taskGroupIDsLookup;
		}

		public static CGuideTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		/// <summary>
		/// The static accessors read Configs only; TaskGroupIDsLookup is reached through Instance.
		/// </summary>
		public static CGuideTaskCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out CGuideTaskCfg ret)?ret:null;

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
