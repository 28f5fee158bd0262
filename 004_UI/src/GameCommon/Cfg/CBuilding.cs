/*
 * Decodes the building table from protobuf bytes into one immutable object and hands it out
 * through lazily created static accessors. The constructor walks the top-level message tag by tag.
 * Field 1 holds an entry count, field 2 repeats id-to-CBuildingCfg map entries, and fields 3 to 13
 * hold lookup lists and maps that are read into local builders. Once ReadTag reports the end of
 * input, the builders are published as read-only properties, with pooled lists copied to arrays
 * first. Instance, I, Count and ContainsKey all go through the same cached sInstance, and Reload
 * replaces it wholesale.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	/// <summary>
	/// Holds one decoded copy of the table. Every property is get-only and is set only in the
	/// constructor, so a loaded instance never changes afterwards.
	/// </summary>
	public sealed class CBuilding: ConfigBase<CBuilding, CBuildingCfg, int>, IConfig<CBuildingCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/Building.bytes";
		public const string FileName = "Building.bytes";
			
		/// <summary>
		/// Cached instance read by every static accessor below. It is null until the first access
		/// to Instance or the first Reload.
		/// </summary>
		private static CBuilding sInstance;
        /// <summary>
        /// Entry count declared by the data itself in field 1. It is only used to presize Configs
        /// and can differ from Count, which counts the entries actually decoded.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CBuildingCfg> Configs { get; }
        public IReadOnlyList<int> AutoUnlockBuildings { get; }
        public IReadOnlyList<int> MaterialBuildings { get; }
        public IReadOnlyDictionary<int, int> MaxLevels { get; }
        public IReadOnlyList<int> AllBuildings { get; }
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> SoldierUnlockLevels { get; }
        public IReadOnlyList<int> BarrackBuildingID { get; }
        public IReadOnlyDictionary<int, int> SoldierTypeToBuildingID { get; }
        public IReadOnlyDictionary<int, int> ShipUpgradeUnlockLevel { get; }
        public IReadOnlyList<int> ShipLvLimits { get; }
        public IReadOnlyDictionary<int, int> HeroId2BuildId { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> AttrMultiplierBuilds { get; }
		/// <summary>
		/// Fields may arrive in any order and may repeat. List fields append and map fields add, so
		/// several occurrences of the same field accumulate rather than overwrite.
		/// </summary>
		public CBuilding(CodedInputStream reader) 		{
			CfgCount = 0;
			var xConfigs = new Dictionary<int, CBuildingCfg>();
            // The pooled-list handles are disposed when the constructor returns, which is why the
            // lists are copied with ToArray at the end instead of being exposed directly.
            using var _sa0 = GameCommon.Pool.ListPool<int>.Get(out var xAutoUnlockBuildings);
            using var _sa1 = GameCommon.Pool.ListPool<int>.Get(out var xMaterialBuildings);
            var xMaxLevels = new Dictionary<int, int>();
            using var _sa2 = GameCommon.Pool.ListPool<int>.Get(out var xAllBuildings);
            var xSoldierUnlockLevels = new Dictionary<int, CDictInt32Int32InnerMessage>();
            using var _sa3 = GameCommon.Pool.ListPool<int>.Get(out var xBarrackBuildingID);
            var xSoldierTypeToBuildingID = new Dictionary<int, int>();
            var xShipUpgradeUnlockLevel = new Dictionary<int, int>();
            using var _sa4 = GameCommon.Pool.ListPool<int>.Get(out var xShipLvLimits);
            var xHeroId2BuildId = new Dictionary<int, int>();
            var xAttrMultiplierBuilds = new Dictionary<int, CListInt32InnerMessage>();
			var fieldNumber = 0u;
			// Each tag is the field number shifted left three bits, OR'ed with the wire type. So 8
			// is field 1 as a varint, 18 is field 2 length-delimited, 26 is field 3, and so on in
			// steps of 8. ReadTag returns 0 at the end of input, which ends the loop.
			while ((fieldNumber = reader.ReadTag()) != 0)
			{
				switch (fieldNumber)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
                        // Presizes only while no entry has been added yet. For example, a count of
                        // 120 read before any entry gives a dictionary with capacity 120, while a
                        // count read after entries leaves the existing dictionary and its contents
                        // in place.
                        if (CfgCount > 0 && xConfigs.Count == 0)
                        {
                            xConfigs = new Dictionary<int, CBuildingCfg>(CfgCount);
                        }
                        break;
					}
					// Field 2 carries one map entry per occurrence: an embedded message with the
					// id in sub-field 1 and the CBuildingCfg in sub-field 2.
					case 18:
					{
						if(reader.ReadMessageStart())
                        {
							// Defaults apply when a sub-field is absent: a missing key becomes 0
							// and a missing value stays null, and the entry is still added.
							int key = 0;
							CBuildingCfg value = null;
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
                                            value = new CBuildingCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a duplicate id, so two
                            // entries with the same key abort the whole load.
                            xConfigs.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					// Field 3 is a packed repeated int32. The values follow one another inside one
					// length-delimited block and are read until the reader reaches that block's
					// limit; a second occurrence of the field appends to the same list.
					case 26:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xAutoUnlockBuildings.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 34:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xMaterialBuildings.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Int-to-int map entries in field 5 use sub-field 1 for the key and sub-field
					// 2 for the value. Both default to 0 when absent, and a duplicate key throws
					// just as it does for Configs.
					case 42:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							int value = 0;
                            uint subFieldNumber;
				            while ((subFieldNumber = reader.ReadTag()) != 0)
				            {
                                switch(subFieldNumber)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xMaxLevels.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					case 50:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xAllBuildings.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Field 7 maps an int key to a nested CDictInt32Int32InnerMessage, which
					// decodes itself from the reader. The value stays null when sub-field 2 is
					// missing.
					case 58:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							CDictInt32Int32InnerMessage value = null;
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
                                            value = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xSoldierUnlockLevels.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					case 66:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xBarrackBuildingID.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Field 9 uses the same int-to-int entry layout as field 5, and fields 10 and
					// 12 below repeat it.
					case 74:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							int value = 0;
                            uint subFieldNumber;
				            while ((subFieldNumber = reader.ReadTag()) != 0)
				            {
                                switch(subFieldNumber)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xSoldierTypeToBuildingID.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					case 82:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							int value = 0;
                            uint subFieldNumber;
				            while ((subFieldNumber = reader.ReadTag()) != 0)
				            {
                                switch(subFieldNumber)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xShipUpgradeUnlockLevel.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					case 90:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xShipLvLimits.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 98:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							int value = 0;
                            uint subFieldNumber;
				            while ((subFieldNumber = reader.ReadTag()) != 0)
				            {
                                switch(subFieldNumber)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xHeroId2BuildId.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					// Field 13 maps a key to a CListInt32InnerMessage and follows the same
					// null-on-missing and duplicate-key rules as field 7.
					case 106:
					{
						if(reader.ReadMessageStart())
                        {
							int key = 0;
							CListInt32InnerMessage value = null;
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
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            xAttrMultiplierBuilds.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					
					default: reader.SkipLastField(); break;
				}
			}
            // Dictionaries are handed out directly behind read-only interfaces. The pooled lists,
            // by contrast, must be copied here, because their handles are disposed right after
            // this point.
            Configs = xConfigs;
            AutoUnlockBuildings = xAutoUnlockBuildings.ToArray();
            MaterialBuildings = xMaterialBuildings.ToArray();
            MaxLevels = xMaxLevels;
            AllBuildings = xAllBuildings.ToArray();
            SoldierUnlockLevels = xSoldierUnlockLevels;
            BarrackBuildingID = xBarrackBuildingID.ToArray();
            SoldierTypeToBuildingID = xSoldierTypeToBuildingID;
            ShipUpgradeUnlockLevel = xShipUpgradeUnlockLevel;
            ShipLvLimits = xShipLvLimits.ToArray();
            HeroId2BuildId = xHeroId2BuildId;
            AttrMultiplierBuilds = xAttrMultiplierBuilds;
		}
		/// <summary>
		/// On first access this calls CreateInstance with AssetPath and caches the result; every
		/// later access reuses it until Reload runs.
		/// </summary>
		public static CBuilding Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		/// <summary>
		/// Returns null for an unknown id instead of throwing, so callers must check the result.
		/// </summary>
		public static CBuildingCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
		/// <summary>
		/// Counts the decoded entries, not the CfgCount declared in the data.
		/// </summary>
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		/// <summary>
		/// Replaces the cached instance eagerly. Any CBuildingCfg objects or collections obtained
		/// earlier still belong to the previous instance and keep its data.
		/// </summary>
		public static void Reload() => sInstance = CreateInstance(AssetPath);
	}
}
