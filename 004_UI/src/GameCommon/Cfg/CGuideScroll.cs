/*
 * Loads the GuideScroll table from its asset into three read-only int-keyed dictionaries: the
 * CGuideScrollCfg rows, a map to CListInt32InnerMessage values and a map to
 * CDictInt32BoolInnerMessage values. The outer loop reads field 1 as the row count; fields 2, 3
 * and 4 are map entries for each dictionary in turn. Each entry is a nested message with an int
 * key in its field 1 and the value message in its field 2. The two extra dictionaries are read as
 * stored in the asset, not derived from the rows here. Static accessors load through Instance on
 * first use.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideScroll : ConfigBase<CGuideScroll, CGuideScrollCfg, int>, IConfig<CGuideScrollCfg, int>
	{
		public const string AssetPath = @"Assets/Res/Config/ProtoGen/GuideScroll.bytes";

		public const string FileName = @"GuideScroll.bytes";

		private static CGuideScroll sInstance;
		public int CfgCount
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CGuideScrollCfg> Configs
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CDictInt32BoolInnerMessage> Group2IdDict
		{
			get; private set;
		}

		public CGuideScroll(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CGuideScrollCfg> configs = new Dictionary<int, CGuideScrollCfg>();
			Dictionary<int, CListInt32InnerMessage> group2Ids = new Dictionary<int, CListInt32InnerMessage>();
			Dictionary<int, CDictInt32BoolInnerMessage> group2IdDict = new Dictionary<int, CDictInt32BoolInnerMessage>();

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						// Only the row dictionary is presized from field 1; Group2Ids and
						// Group2IdDict grow on demand.
						if (CfgCount > 0 && configs.Count == 0) 
						{
							configs = new Dictionary<int, CGuideScrollCfg>(this.CfgCount);
						}
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CGuideScrollCfg value = default(CGuideScrollCfg);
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
											value = new CGuideScrollCfg(reader);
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
						// Tag 26 is outer field 3, length-delimited. Inside the entry, tags 8 and
						// 18 are the entry's own key and value fields, not the outer fields 1 and
						// 2.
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
							// As with the rows, a repeated group key makes Add throw, and a
							// missing value field stores null, so readers of Group2Ids can meet
							// null values.
							group2Ids.Add(key, value);
							reader.ReadMessageEnd(false);
						}
						break;
					case 34:
						// Tag 34 is field 4; the entry layout matches field 3's but builds a
						// CDictInt32BoolInnerMessage.
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CDictInt32BoolInnerMessage value = default(CDictInt32BoolInnerMessage);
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
											value = new CDictInt32BoolInnerMessage(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}


							}
							group2IdDict.Add(key, value);
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			// The dictionaries are assigned only after the whole stream is read, so the properties
			// never expose a half-filled table.
			this.Configs = configs;
			this.Group2Ids = group2Ids;
			this.Group2IdDict = group2IdDict;
		}

		public static CGuideScroll Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CGuideScrollCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out CGuideScrollCfg ret)?ret:null;

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
