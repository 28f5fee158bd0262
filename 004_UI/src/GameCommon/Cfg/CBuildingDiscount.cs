/*
 * Decodes the building-discount table into an id-to-CBuildingDiscountCfg dictionary and exposes it
 * through a lazily created, cached singleton. The wire layout matches the first two fields of the
 * building table. Field 1 is an entry count used to presize the dictionary, field 2 repeats
 * key-value entries whose value is decoded by CBuildingDiscountCfg, and every other field is
 * skipped.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CBuildingDiscount: ConfigBase<CBuildingDiscount, CBuildingDiscountCfg, int>, IConfig<CBuildingDiscountCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/BuildingDiscount.bytes";
		public const string FileName = "BuildingDiscount.bytes";
			
		private static CBuildingDiscount sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CBuildingDiscountCfg> Configs { get; }
		public CBuildingDiscount(CodedInputStream reader) 		{
			CfgCount = 0;
			var xConfigs = new Dictionary<int, CBuildingDiscountCfg>();
			var fieldNumber = 0u;
			while ((fieldNumber = reader.ReadTag()) != 0)
			{
				switch (fieldNumber)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
                        // Presizes only while the dictionary is still empty; a count arriving
                        // after entries is recorded but changes nothing.
                        if (CfgCount > 0 && xConfigs.Count == 0)
                        {
                            xConfigs = new Dictionary<int, CBuildingDiscountCfg>(CfgCount);
                        }
                        break;
					}
					case 18:
					{
						if(reader.ReadMessageStart())
                        {
							// A missing key becomes 0 and a missing value leaves null in the
							// table. A duplicate key makes Add throw and stops the load.
							int key = 0;
							CBuildingDiscountCfg value = null;
                            uint subFieldNumber;
				            while ((subFieldNumber = reader.ReadTag()) != 0)
				            {
                                switch(subFieldNumber)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CBuildingDiscountCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xConfigs.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					
					default: reader.SkipLastField(); break;
				}
			}
            Configs = xConfigs;
		}
		/// <summary>
		/// The first access creates and caches the table from AssetPath, and later accesses reuse
		/// it.
		/// </summary>
		public static CBuildingDiscount Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		/// <summary>
		/// Returns null for an unknown id rather than throwing.
		/// </summary>
		public static CBuildingDiscountCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		/// <summary>
		/// Replaces the singleton; rows obtained earlier keep the old data.
		/// </summary>
		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
