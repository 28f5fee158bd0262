/*
 * Loads the GVGBase table from its protobuf-encoded asset into a read-only int-keyed dictionary of
 * CGVGBaseCfg rows, held in a lazily created static instance. The constructor reads an optional
 * row count in field 1 and repeated map entries in field 2. Each entry is a nested message with an
 * int key in its own field 1 and a CGVGBaseCfg message in its field 2. I, Count and ContainsKey
 * all go through Instance, so whichever of them runs first triggers the load.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGVGBase : ConfigBase<CGVGBase, CGVGBaseCfg, int>, IConfig<CGVGBaseCfg, int>
	{
		public const string AssetPath = @"Assets/Res/Config/ProtoGen/GVGBase.bytes";

		public const string FileName = @"GVGBase.bytes";

		private static CGVGBase sInstance;
		public int CfgCount
		{
			get; private set;
		}

		public IReadOnlyDictionary<int, CGVGBaseCfg> Configs
		{
			get; private set;
		}

		public CGVGBase(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CGVGBaseCfg> configs = new Dictionary<int, CGVGBaseCfg>();

			uint tag;
			// A tag is field number × 8 plus wire type, so 8 is field 1 as a varint and 18 is
			// field 2 length-delimited; a 0 tag ends the loop.
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						// The dictionary is presized only while no entry has been added, so a
						// count that arrives late never drops rows; a zero or negative count keeps
						// the default dictionary instead of passing an invalid capacity.
						if (CfgCount > 0 && configs.Count == 0) 
						{
							configs = new Dictionary<int, CGVGBaseCfg>(this.CfgCount);
						}
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int key = default(int);
							CGVGBaseCfg value = default(CGVGBaseCfg);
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
											value = new CGVGBaseCfg(reader);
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

		public static CGVGBase Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CGVGBaseCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out CGVGBaseCfg ret)?ret:null;

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
