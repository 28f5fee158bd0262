/*
 * Parses one ship skin record from a length-delimited protobuf message. It reads varint fields 1
 * and 4 to 7, a string in field 3, a map of int pairs in field 8 and a packed int list in field 9.
 * The map and list are built in temporaries and exposed read-only once the loop ends. Name is
 * derived lazily from ID.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipSkinCfg : ICfgProtoBase
	{
		public int ID { get; }

		[ClientOnly]
		public string DKIcon { get; } = "";

		public int UnitTroopID { get; }

		public int Power { get; }// 增加的战力

		public int FxID { get; }

		public int Privilege { get; }

		public IReadOnlyDictionary<int, int> AffixInfos { get; }
		public IReadOnlyList<int> AffixIDs { get; }



		public CShipSkinCfg(CodedInputStream reader)
		{
			ID = 0;
			DKIcon = "";
			UnitTroopID = 0;
			Power = 0;
			FxID = 0;
			Privilege = 0;

			var affixInfosTmp = new Dictionary<int, int>();
			using var affixIDsTmpLock = ListPool<int>.Get(out var affixIDsTmp); 

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 26:
						// Interned, so equal icon names across records share one string instance.
						DKIcon = string.Intern(reader.ReadString());
						break;
					case 32:
						UnitTroopID = reader.ReadInt32();
						break;
					case 40:
						Power = reader.ReadInt32();
						break;
					case 48:
						FxID = reader.ReadInt32();
						break;
					case 56:
						Privilege = reader.ReadInt32();
						break;
					// Tag 66 is field 8. Each occurrence is one map entry, and its key and value
					// default to 0 when missing.
					case 66:
						{
							if (reader.ReadMessageStart())
							{
								int key = 0;
								int value = 0;
								uint entryTag;
								while ((entryTag = reader.ReadTag()) != 0)
								{
									switch (entryTag)
									{
										case 8:
										{
											key = reader.ReadInt32();
											break;
										}
										case 16:
										{
											value = reader.ReadInt32();
											break;
										}
										default:
										{
											reader.SkipLastField();
											break;
										}
									}
								}

								// A repeated key makes Add throw and stops parsing.
								affixInfosTmp.Add(key, value);

								reader.ReadMessageEnd();
							}
							break;
						}
					// Tag 74 is field 9: packed varints read until the length limit.
					case 74:
						{
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									int item = reader.ReadInt32();
									affixIDsTmp.Add(item);
								}
								reader.ReadMessageEnd();
							}
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}
			}

			AffixInfos = affixInfosTmp;
			AffixIDs = affixIDsTmp.ToArray();
		}


		string mName;
		public string Name
		{
			get
			{
				// The name is built once and cached; ID 7, for example, looks up
				// TXT_ShipSkin_Name_7.
				if (null == mName) 
				{
					mName = (CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipSkin_Name_{this.ID}")));
				}

				return mName;
			}
		}

	}
}
