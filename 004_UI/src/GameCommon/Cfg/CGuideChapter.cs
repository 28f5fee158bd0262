/*
 * Loads the GuideChapter table from its asset into a read-only int-keyed dictionary of
 * CGuideChapterCfg rows, plus two table-wide ints, FirstChapterID and LastChapterID. Field 1
 * presizes the dictionary and each field 2 entry adds one row, as in the other table loaders;
 * fields 3 and 4 set the two chapter IDs. The static accessors load the asset through Instance on
 * first use.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideChapter : ConfigBase<CGuideChapter, CGuideChapterCfg, int>, IConfig<CGuideChapterCfg, int>
	{
		public const string AssetPath = @"Assets/Res/Config/ProtoGen/GuideChapter.bytes";

		public const string FileName = @"GuideChapter.bytes";

		private static CGuideChapter sInstance;
		public int CfgCount
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CGuideChapterCfg> Configs
		{
			get; private set;
		}

		public int FirstChapterID
		{
			get; private set;
		}

		public int LastChapterID
		{
			get; private set;
		}

		public CGuideChapter(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CGuideChapterCfg> configs = new Dictionary<int, CGuideChapterCfg>();
			this.FirstChapterID = 0;
			this.LastChapterID = 0;

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && configs.Count == 0) 
						{
							configs = new Dictionary<int, CGuideChapterCfg>(this.CfgCount);
						}
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CGuideChapterCfg value = default(CGuideChapterCfg);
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
											value = new CGuideChapterCfg(reader);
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
					case 24:
						// Fields 3 and 4 are plain varints outside the map entries, so they may
						// come before or after the rows; each keeps the last value read and stays
						// 0 when absent.
						this.FirstChapterID = reader.ReadInt32();
						break;
					case 32:
						this.LastChapterID = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			this.Configs = configs;
		}

		public static CGuideChapter Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CGuideChapterCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out CGuideChapterCfg ret)?ret:null;

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
