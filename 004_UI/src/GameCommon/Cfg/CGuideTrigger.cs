/*
 * Loads the GuideTrigger table from its asset into two read-only int-keyed dictionaries:
 * CGuideTriggerCfg rows and TriggerIDs, whose values are CListInt32InnerMessage lists. Field 1
 * presizes the rows dictionary, field 2 entries add rows and field 3 entries add TriggerIDs
 * values. Each entry is a nested message with an int key in its field 1 and its value in field 2.
 * Static accessors load the asset through Instance on first use, and Reload replaces it.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideTrigger : ConfigBase<CGuideTrigger, CGuideTriggerCfg, int>, IConfig<CGuideTriggerCfg, int>
	{
		public const string AssetPath = @"Assets/Res/Config/ProtoGen/GuideTrigger.bytes";

		public const string FileName = @"GuideTrigger.bytes";

		private static CGuideTrigger sInstance;
		public int CfgCount
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CGuideTriggerCfg> Configs
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CListInt32InnerMessage> TriggerIDs
		{
			get; private set;
		}

		public CGuideTrigger(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CGuideTriggerCfg> configs = new Dictionary<int, CGuideTriggerCfg>();
			Dictionary<int, CListInt32InnerMessage> triggerIDs = new Dictionary<int, CListInt32InnerMessage>();

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && configs.Count == 0) 
						{
							configs = new Dictionary<int, CGuideTriggerCfg>(this.CfgCount);
						}
						break;
					case 18:
						// A nested entry is processed only when ReadMessageStart returns true, and
						// ReadMessageEnd is called on that same branch, so each start has its
						// matching end before the outer loop reads its next tag.
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CGuideTriggerCfg value = default(CGuideTriggerCfg);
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
											value = new CGuideTriggerCfg(reader);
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
							// TriggerIDs is built only from field 3 entries, independently of the
							// rows. It has the same duplicate-key and missing-value behaviour as
							// Configs.
							triggerIDs.Add(key, value);
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			// Both dictionaries are assigned after the loop, so a load that throws midway never
			// publishes partial tables.
			this.Configs = configs;
			this.TriggerIDs = triggerIDs;
		}

		public static CGuideTrigger Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CGuideTriggerCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out CGuideTriggerCfg ret)?ret:null;

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
