/*
 * Decodes the item configuration from a protobuf stream into one object holding every item record
 * keyed by ID, plus several ID lists and lookup maps. The constructor loops over top-level tags.
 * Field 1 gives a record count used to presize the record dictionary, each map field arrives as
 * one nested key/value entry per occurrence, and the int lists arrive as length-delimited packed
 * runs of varints. Lists are gathered in pooled buffers and copied to arrays before the buffers
 * are released, while dictionaries are built fresh and stored as they are. A lazily created static
 * instance, built from AssetPath through CreateInstance, backs the static lookup helpers until
 * Reload replaces it.
 */
#pragma warning  disable 0414
using System.Collections.Generic;
using GARBEZO;
using GameCommon.Cfg;
namespace GameCommon.Cfg
{
	public sealed class CItem : ConfigBase<CItem, CItemCfg, int>, IConfig<CItemCfg,int>
	{
		/// <summary>
		/// Instance and Reload pass this path to CreateInstance; FileName is the same asset's bare
		/// file name.
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/Item.bytes";
		public const string FileName = "Item.bytes";
		/// <summary>
		/// Holds the last value read from field 1, or 0 if that field never appears; nothing
		/// compares it with the number of records actually read.
		/// </summary>
		public   int CfgCount{ get; }
		/// <summary>
		/// Keyed by the key field of each map entry, not by anything inside the record; a value is
		/// null when its entry carried no field 2.
		/// </summary>
		public   IReadOnlyDictionary<int,CItemCfg>  Configs{ get; } 
		/// <summary>
		/// Each list keeps wire order and duplicates, and all packed runs of the same field are
		/// concatenated.
		/// </summary>
		public   IReadOnlyList<int>  MoneyItemIDs{ get; } 
		public   IReadOnlyList<int>  ResItemIDs{ get; } 
		public   IReadOnlyList<int>  RareResItemIDs{ get; } 
		public   IReadOnlyList<int>  ChestItemIDs{ get; } 
		/// <summary>
		/// Values are null for any entry that lacked field 2.
		/// </summary>
		public   IReadOnlyDictionary<int,CListInt32InnerMessage>  ShipSkinIDs{ get; } 
		/// <summary>
		/// Int-to-int maps: a key or value missing from its entry defaults to 0.
		/// </summary>
		public   IReadOnlyDictionary<int,int>  ObtainHeroToItemIDMap{ get; } 
		public   IReadOnlyDictionary<int,int>  ObtainFurnitureIDToItemIDMap{ get; } 
		public   IReadOnlyDictionary<int,int>  ObtainFurnitureSkinToItemIDMap{ get; } 
		public   IReadOnlyDictionary<int,CDonateItemInfo>  DonateItemInfos{ get; } 
		public   IReadOnlyDictionary<int,CListInt32InnerMessage>  CitySkinIDs{ get; } 
		public   IReadOnlyDictionary<int,int>  EmojiToItemIDMap{ get; } 
		public   IReadOnlyDictionary<int,CListInt32InnerMessage>  ShipEquipTypeBoxItemIDs{ get; } 
		public CItem(GARBEZO.Google.Protobuf.CodedInputStream reader )
		{
			CfgCount = 0;
			System.Collections.Generic.Dictionary<int,CItemCfg> _Configs = new System.Collections.Generic.Dictionary<int,CItemCfg>();
			// The four pooled lists exist only inside this block, so anything kept from them must
			// be copied out before it ends.
			using (GameCommon.Pool.ListPool<int>.Get(out var _MoneyItemIDs))
			using (GameCommon.Pool.ListPool<int>.Get(out var _ResItemIDs))
			using (GameCommon.Pool.ListPool<int>.Get(out var _RareResItemIDs))
			using (GameCommon.Pool.ListPool<int>.Get(out var _ChestItemIDs))
			{
				System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CListInt32InnerMessage> _ShipSkinIDs = new System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CListInt32InnerMessage>();
				System.Collections.Generic.Dictionary<int,int> _ObtainHeroToItemIDMap = new System.Collections.Generic.Dictionary<int,int>();
				System.Collections.Generic.Dictionary<int,int> _ObtainFurnitureIDToItemIDMap = new System.Collections.Generic.Dictionary<int,int>();
				System.Collections.Generic.Dictionary<int,int> _ObtainFurnitureSkinToItemIDMap = new System.Collections.Generic.Dictionary<int,int>();
				System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CDonateItemInfo> _DonateItemInfos = new System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CDonateItemInfo>();
				System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CListInt32InnerMessage> _CitySkinIDs = new System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CListInt32InnerMessage>();
				System.Collections.Generic.Dictionary<int,int> _EmojiToItemIDMap = new System.Collections.Generic.Dictionary<int,int>();
				System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CListInt32InnerMessage> _ShipEquipTypeBoxItemIDs = new System.Collections.Generic.Dictionary<int,GameCommon.Cfg.CListInt32InnerMessage>();
				uint tag;
				// A tag is the field number shifted left by three, OR'd with the wire type, and a
				// 0 tag ends the loop. For example, 0x12 is (2 << 3) | 2: field 2,
				// length-delimited.
				while((tag = reader.ReadTag()) != 0)
				{
					switch (tag)
					{
						case 0x08:
						{
							CfgCount = reader.ReadInt32();
							// The dictionary is presized only while it is still empty. If field 1
							// comes after some Configs entries, the filled dictionary is kept and
							// the count is only recorded; a count of zero or less keeps the
							// default dictionary.
							if (CfgCount > 0 && _Configs.Count == 0)
							{
								_Configs = new System.Collections.Generic.Dictionary<int,CItemCfg>(CfgCount);
							}
							break;
						}
						// map<int32,.GameCommon.Cfg.CItemCfg> Configs = 2;
						case 0x12:
						{
							if (reader.ReadMessageStart())
							{
								// Key and value start at defaults so that an entry missing either
								// field still produces a pair: key 0, or a null value.
								int _Configs_key = 0;
								GameCommon.Cfg.CItemCfg _Configs_value = null;

								uint _tag;
								// This reads the fields of one entry until ReadTag yields 0 at the
								// entry's end; any field other than key and value is skipped.
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _Configs_key = reader.ReadInt32();
								            break;
								        }
								        case 0x12:
								    	{
								    		if (reader.ReadMessageStart())
								    		{
								    			// The record's own constructor consumes the nested
								    			// message's fields from this same reader before the
								    			// message is closed.
								    			_Configs_value = new GameCommon.Cfg.CItemCfg(reader);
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
								// Dictionary.Add throws ArgumentException on a duplicate key. A
								// repeated item ID, or two entries that both lack a key and so
								// both use 0, stops the whole load; a later entry never overwrites
								// an earlier one.
								_Configs.Add(_Configs_key, _Configs_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// repeated int32 MoneyItemIDs = 3[packed = true];
						case 0x1A:
						{
							if (reader.ReadMessageStart())
							{
								// The values are varints read until the run's length limit. For
								// example, a 3-byte payload 01 02 03 appends 1, 2 and 3.
								while (!reader.ReachedLimit)
								{
									var cfg= reader.ReadInt32();
									_MoneyItemIDs.Add(cfg);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// repeated int32 ResItemIDs = 4[packed = true];
						case 0x22:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var cfg= reader.ReadInt32();
									_ResItemIDs.Add(cfg);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// repeated int32 RareResItemIDs = 5[packed = true];
						case 0x2A:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var cfg= reader.ReadInt32();
									_RareResItemIDs.Add(cfg);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// repeated int32 ChestItemIDs = 6[packed = true];
						case 0x32:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var cfg= reader.ReadInt32();
									_ChestItemIDs.Add(cfg);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,.GameCommon.Cfg.CListInt32InnerMessage> ShipSkinIDs = 7;
						case 0x3A:
						{
							// This uses the same entry pattern as Configs, with the value being a
							// nested int-list message.
							if (reader.ReadMessageStart())
							{
								int _ShipSkinIDs_key = 0;
								GameCommon.Cfg.CListInt32InnerMessage _ShipSkinIDs_value = null;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _ShipSkinIDs_key = reader.ReadInt32();
								            break;
								        }
								        case 0x12:
								    	{
								    		if (reader.ReadMessageStart())
								    		{
								    			_ShipSkinIDs_value = new GameCommon.Cfg.CListInt32InnerMessage(reader);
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
								_ShipSkinIDs.Add(_ShipSkinIDs_key, _ShipSkinIDs_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,int32> ObtainHeroToItemIDMap = 8;
						case 0x42:
						{
							if (reader.ReadMessageStart())
							{
								int _ObtainHeroToItemIDMap_key = 0;
								int _ObtainHeroToItemIDMap_value = 0;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _ObtainHeroToItemIDMap_key = reader.ReadInt32();
								            break;
								        }
								        // Int-valued maps use tag 0x10, (2 << 3) | 0, which is a
								        // plain varint rather than a nested message.
								        case 0x10:
								    	{
								            _ObtainHeroToItemIDMap_value = reader.ReadInt32();
								            break;
								    	}
								        default:
								        {
								            reader.SkipLastField();
								            break;
								        }
								    }
								}
								// A duplicate key throws here, as it does for every map in this
								// constructor.
								_ObtainHeroToItemIDMap.Add(_ObtainHeroToItemIDMap_key, _ObtainHeroToItemIDMap_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,int32> ObtainFurnitureIDToItemIDMap = 9;
						case 0x4A:
						{
							if (reader.ReadMessageStart())
							{
								int _ObtainFurnitureIDToItemIDMap_key = 0;
								int _ObtainFurnitureIDToItemIDMap_value = 0;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _ObtainFurnitureIDToItemIDMap_key = reader.ReadInt32();
								            break;
								        }
								        case 0x10:
								    	{
								            _ObtainFurnitureIDToItemIDMap_value = reader.ReadInt32();
								            break;
								    	}
								        default:
								        {
								            reader.SkipLastField();
								            break;
								        }
								    }
								}
								_ObtainFurnitureIDToItemIDMap.Add(_ObtainFurnitureIDToItemIDMap_key, _ObtainFurnitureIDToItemIDMap_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,int32> ObtainFurnitureSkinToItemIDMap = 10;
						case 0x52:
						{
							if (reader.ReadMessageStart())
							{
								int _ObtainFurnitureSkinToItemIDMap_key = 0;
								int _ObtainFurnitureSkinToItemIDMap_value = 0;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _ObtainFurnitureSkinToItemIDMap_key = reader.ReadInt32();
								            break;
								        }
								        case 0x10:
								    	{
								            _ObtainFurnitureSkinToItemIDMap_value = reader.ReadInt32();
								            break;
								    	}
								        default:
								        {
								            reader.SkipLastField();
								            break;
								        }
								    }
								}
								_ObtainFurnitureSkinToItemIDMap.Add(_ObtainFurnitureSkinToItemIDMap_key, _ObtainFurnitureSkinToItemIDMap_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,.GameCommon.Cfg.CDonateItemInfo> DonateItemInfos = 11;
						case 0x5A:
						{
							// The donate info value is decoded by its own constructor, and it
							// stays null if the entry has no field 2.
							if (reader.ReadMessageStart())
							{
								int _DonateItemInfos_key = 0;
								GameCommon.Cfg.CDonateItemInfo _DonateItemInfos_value = null;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _DonateItemInfos_key = reader.ReadInt32();
								            break;
								        }
								        case 0x12:
								    	{
								    		if (reader.ReadMessageStart())
								    		{
								    			_DonateItemInfos_value = new GameCommon.Cfg.CDonateItemInfo(reader);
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
								_DonateItemInfos.Add(_DonateItemInfos_key, _DonateItemInfos_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,.GameCommon.Cfg.CListInt32InnerMessage> CitySkinIDs = 12;
						case 0x62:
						{
							// City skin entries follow the same pattern as ship skins.
							if (reader.ReadMessageStart())
							{
								int _CitySkinIDs_key = 0;
								GameCommon.Cfg.CListInt32InnerMessage _CitySkinIDs_value = null;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _CitySkinIDs_key = reader.ReadInt32();
								            break;
								        }
								        case 0x12:
								    	{
								    		if (reader.ReadMessageStart())
								    		{
								    			_CitySkinIDs_value = new GameCommon.Cfg.CListInt32InnerMessage(reader);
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
								_CitySkinIDs.Add(_CitySkinIDs_key, _CitySkinIDs_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,int32> EmojiToItemIDMap = 13;
						case 0x6A:
						{
							if (reader.ReadMessageStart())
							{
								int _EmojiToItemIDMap_key = 0;
								int _EmojiToItemIDMap_value = 0;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _EmojiToItemIDMap_key = reader.ReadInt32();
								            break;
								        }
								        case 0x10:
								    	{
								            _EmojiToItemIDMap_value = reader.ReadInt32();
								            break;
								    	}
								        default:
								        {
								            reader.SkipLastField();
								            break;
								        }
								    }
								}
								// An emoji key repeated in the data throws on Add.
								_EmojiToItemIDMap.Add(_EmojiToItemIDMap_key, _EmojiToItemIDMap_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// map<int32,.GameCommon.Cfg.CListInt32InnerMessage> ShipEquipTypeBoxItemIDs = 14;
						case 0x72:
						{
							// Each value holds an int-list message, and absent values are stored
							// as null.
							if (reader.ReadMessageStart())
							{
								int _ShipEquipTypeBoxItemIDs_key = 0;
								GameCommon.Cfg.CListInt32InnerMessage _ShipEquipTypeBoxItemIDs_value = null;

								uint _tag;
								while ((_tag = reader.ReadTag()) != 0)
								{
								    switch (_tag)
								    {
								        case 0x08:
								        {
								            _ShipEquipTypeBoxItemIDs_key = reader.ReadInt32();
								            break;
								        }
								        case 0x12:
								    	{
								    		if (reader.ReadMessageStart())
								    		{
								    			_ShipEquipTypeBoxItemIDs_value = new GameCommon.Cfg.CListInt32InnerMessage(reader);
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
								_ShipEquipTypeBoxItemIDs.Add(_ShipEquipTypeBoxItemIDs_key, _ShipEquipTypeBoxItemIDs_value);	
								reader.ReadMessageEnd(false);
							}
							break;
						}
						// Unrecognised top-level fields are skipped, so data carrying extra fields
						// still loads.
						default:
						{
							reader.SkipLastField();
							break;
						}
					}
				}
				// The dictionaries are handed over as they are, exposed only through read-only
				// interfaces.
				Configs = _Configs;
				// ToArray gives each property its own array, so nothing stored refers to a pooled
				// list after the using block disposes it.
				MoneyItemIDs = _MoneyItemIDs.ToArray();
				ResItemIDs = _ResItemIDs.ToArray();
				RareResItemIDs = _RareResItemIDs.ToArray();
				ChestItemIDs = _ChestItemIDs.ToArray();
				ShipSkinIDs = _ShipSkinIDs;
				ObtainHeroToItemIDMap = _ObtainHeroToItemIDMap;
				ObtainFurnitureIDToItemIDMap = _ObtainFurnitureIDToItemIDMap;
				ObtainFurnitureSkinToItemIDMap = _ObtainFurnitureSkinToItemIDMap;
				DonateItemInfos = _DonateItemInfos;
				CitySkinIDs = _CitySkinIDs;
				EmojiToItemIDMap = _EmojiToItemIDMap;
				ShipEquipTypeBoxItemIDs = _ShipEquipTypeBoxItemIDs;
				return;
			}
		}
		private static CItem sInstance;
		/// <summary>
		/// The first use of Instance, I, Count or ContainsKey builds the object from AssetPath, and
		/// the result stays cached until Reload.
		/// </summary>
		public static CItem Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CItemCfg I(int typeID)
		{
			// Returns null instead of throwing for an unknown ID, and also when the stored value
			// itself is null, so callers must check for null.
			return Instance.Configs.TryGetValue(typeID, out var target) ? target : null;
		}

		/// <summary>
		/// This counts the entries actually decoded, which can differ from CfgCount.
		/// </summary>
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		public static void Reload()
		{
			// Rebuilds at once and replaces the cache. Code still holding the old instance or its
			// collections keeps seeing the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}

}
