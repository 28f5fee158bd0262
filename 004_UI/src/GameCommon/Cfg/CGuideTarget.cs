/*
 * Loads the GuideTarget table from its asset into a read-only int-keyed dictionary of
 * CGuideTargetCfg rows and exposes it through a lazily created static instance. Field 1 gives a
 * row count used to presize the dictionary, each field 2 entry holds an int key and a nested row,
 * and any other field is skipped.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideTarget : ConfigBase<CGuideTarget, CGuideTargetCfg, int>, IConfig<CGuideTargetCfg, int>
	{
		public const string AssetPath = @"Assets/Res/Config/ProtoGen/GuideTarget.bytes";

		public const string FileName = @"GuideTarget.bytes";

		private static CGuideTarget sInstance;
		public int CfgCount
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CGuideTargetCfg> Configs
		{
			get; private set;
		}

		public CGuideTarget(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CGuideTargetCfg> configs = new Dictionary<int, CGuideTargetCfg>();

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && configs.Count == 0) 
						{
							configs = new Dictionary<int, CGuideTargetCfg>(this.CfgCount);
						}
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CGuideTargetCfg value = default(CGuideTargetCfg);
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
											value = new CGuideTargetCfg(reader);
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
					default:
						reader.SkipLastField();
						break;
				}
			}
			this.Configs = configs;
		}

		/// <summary>
		/// The first access to Instance, I, Count or ContainsKey loads the asset; later accesses
		/// reuse that instance until Reload runs.
		/// </summary>
		public static CGuideTarget Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CGuideTargetCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out CGuideTargetCfg ret)?ret:null;

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		/// <summary>
		/// Reload assigns a freshly created instance, so code still holding the previous Instance
		/// or its Configs keeps seeing the old data.
		/// </summary>
		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
