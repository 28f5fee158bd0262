/*
 * Decodes one building row from an embedded protobuf message into an immutable record of scalar
 * stats, int lists and int-to-int maps. The constructor first sets every property to its default,
 * then reads tags until ReadTag returns 0 at the end of the embedded message. Any field missing
 * from the data therefore keeps 0, an empty collection or an empty string. Lists are built in
 * pooled lists and copied to arrays, while maps are built in fresh dictionaries. Four display
 * texts are not stored in the row; they are looked up lazily from keys built from ID.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CBuildingCfg: ICfgProtoBase
	{
		public int ID { get; }
		public int Type { get; }
		public int Level { get; }
		public IReadOnlyList<int> Buildings { get; }
		public long GoldCost { get; }
		public IReadOnlyList<int> CostMaterial { get; }
		public long UpgradeTime { get; }
		public int PowerCap { get; }
		public int CraftingSpdPctAdd { get; }
		public IReadOnlyList<int> BlueprintUnlock { get; }
		public int ItemID { get; }
		public float ProductionSpeed { get; }
		public int FurnitureID { get; }
		public int StorageCap { get; }
		public long ProtectCoinCap { get; }
		public int SoldierType { get; }
		public int SoldierProduceCapacity { get; }
		public int SoldierProduceSpeedPctAdd { get; }
		public int SoldierProduceMaxLevel { get; }
		public int HospitalCapacity { get; }
		public int ResearchSpeed { get; }
		public int RallyTroopCap { get; }
		public int EnergyCap { get; }
		public int HeroLvLimit { get; }
		public int TroopHeroCount { get; }
		public int ShipLvLimit { get; }
		public int MinimumTroops { get; }
		public int ExploreEfficiency { get; }
		public int Discount { get; }
		public int Reward { get; }
		[ClientOnly]
		public int ClickAudio { get; }
		public int Story { get; }
		[ClientOnly]
		public string BG { get; } = "";
		public int Priority { get; }
		public int HeroID { get; }
		public IReadOnlyList<int> Buff { get; }
		public int AttrMultiplier { get; }
		public int Pack { get; }
		public IReadOnlyDictionary<int, int> AttrInfos { get; }
		public int TotalAttrMultiplier { get; }
		public IReadOnlyDictionary<int, int> HeroAffixInfo { get; }
		public int NextRewardLevel { get; }
		private string mName;
		/// <summary>
		/// Resolved on first access from the key TXT_Building_Name_{ID}, so ID 1001 gives
		/// TXT_Building_Name_1001, which is interned and passed through
		/// CfgHelper.CheckAndConvertCfgTxtToEmpty. The result is cached in mName and reused, but a
		/// null result is looked up again on the next access.
		/// </summary>
		public string Name =>	mName = (mName == null ? CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Building_Name_{ID}")) : mName);
		private string mDesc;
		/// <summary>
		/// Uses the same lazy, cached lookup as Name, with the TXT_Building_Desc_ prefix.
		/// </summary>
		public string Desc =>	mDesc = (mDesc == null ? CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Building_Desc_{ID}")) : mDesc);
		private string mRoleName;
		/// <summary>
		/// Uses the same lazy lookup as Name, with the TXT_Building_RoleName_ prefix.
		/// </summary>
		public string RoleName =>	mRoleName = (mRoleName == null ? CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Building_RoleName_{ID}")) : mRoleName);
		private string mRecruitDesc;
		/// <summary>
		/// Uses the same lazy lookup as Name, with the TXT_Building_RecruitDesc_ prefix.
		/// </summary>
		public string RecruitDesc =>	mRecruitDesc = (mRecruitDesc == null ? CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Building_RecruitDesc_{ID}")) : mRecruitDesc);
		/// <summary>
		/// CBuilding enters the row's embedded message before calling this constructor and closes
		/// it with ReadMessageEnd afterwards. This loop stops at that message's end, and a field
		/// repeated within the row keeps its last value.
		/// </summary>
		public CBuildingCfg(CodedInputStream reader)
		{
			ID = 0;
			Type = 0;
			Level = 0;
			// The handle is disposed when the constructor returns, so the list is copied out with
			// ToArray before the constructor ends.
			using var _sa0 = GameCommon.Pool.ListPool<int>.Get(out var xBuildings);
			GoldCost = 0;
			using var _sa1 = GameCommon.Pool.ListPool<int>.Get(out var xCostMaterial);
			UpgradeTime = 0;
			PowerCap = 0;
			CraftingSpdPctAdd = 0;
			using var _sa2 = GameCommon.Pool.ListPool<int>.Get(out var xBlueprintUnlock);
			ItemID = 0;
			ProductionSpeed = 0f;
			FurnitureID = 0;
			StorageCap = 0;
			ProtectCoinCap = 0;
			SoldierType = 0;
			SoldierProduceCapacity = 0;
			SoldierProduceSpeedPctAdd = 0;
			SoldierProduceMaxLevel = 0;
			HospitalCapacity = 0;
			ResearchSpeed = 0;
			RallyTroopCap = 0;
			EnergyCap = 0;
			HeroLvLimit = 0;
			TroopHeroCount = 0;
			ShipLvLimit = 0;
			MinimumTroops = 0;
			ExploreEfficiency = 0;
			Discount = 0;
			Reward = 0;
			ClickAudio = 0;
			Story = 0;
			BG = "";
			Priority = 0;
			HeroID = 0;
			using var _sa3 = GameCommon.Pool.ListPool<int>.Get(out var xBuff);
			AttrMultiplier = 0;
			Pack = 0;
			var xAttrInfos = new Dictionary<int, int>();
			TotalAttrMultiplier = 0;
			var xHeroAffixInfo = new Dictionary<int, int>();
			NextRewardLevel = 0;
			uint fieldNumber;
			while ((fieldNumber = reader.ReadTag()) != 0)
			{
				switch (fieldNumber)
				{
					case 8:
					{
						ID = reader.ReadInt32();
						break;
					}
					case 24:
					{
						Type = reader.ReadInt32();
						break;
					}
					case 32:
					{
						Level = reader.ReadInt32();
						break;
					}
					// Tag 42 is field 5, length-delimited: a packed block of int32 values read
					// until the block's limit.
					case 42:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xBuildings.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 48:
					{
						// Tag 48 is field 6, read as a 64-bit varint.
						GoldCost = reader.ReadInt64();
						break;
					}
					case 58:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xCostMaterial.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 64:
					{
						UpgradeTime = reader.ReadInt64();
						break;
					}
					case 72:
					{
						PowerCap = reader.ReadInt32();
						break;
					}
					case 80:
					{
						CraftingSpdPctAdd = reader.ReadInt32();
						break;
					}
					case 90:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xBlueprintUnlock.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 96:
					{
						ItemID = reader.ReadInt32();
						break;
					}
					// Tag 109 is field 13 with wire type 5, a fixed 32-bit value, which is why
					// this uses ReadFloat rather than a varint read.
					case 109:
					{
						ProductionSpeed = reader.ReadFloat();
						break;
					}
					case 112:
					{
						FurnitureID = reader.ReadInt32();
						break;
					}
					case 120:
					{
						StorageCap = reader.ReadInt32();
						break;
					}
					// From field 16 onward, tags exceed 127 and take two varint bytes on the wire.
					// The numbering rule is unchanged: 128 is 16 × 8 + 0.
					case 128:
					{
						ProtectCoinCap = reader.ReadInt64();
						break;
					}
					case 136:
					{
						SoldierType = reader.ReadInt32();
						break;
					}
					case 144:
					{
						SoldierProduceCapacity = reader.ReadInt32();
						break;
					}
					case 152:
					{
						SoldierProduceSpeedPctAdd = reader.ReadInt32();
						break;
					}
					case 160:
					{
						SoldierProduceMaxLevel = reader.ReadInt32();
						break;
					}
					case 168:
					{
						HospitalCapacity = reader.ReadInt32();
						break;
					}
					case 176:
					{
						ResearchSpeed = reader.ReadInt32();
						break;
					}
					case 184:
					{
						RallyTroopCap = reader.ReadInt32();
						break;
					}
					case 192:
					{
						EnergyCap = reader.ReadInt32();
						break;
					}
					case 200:
					{
						HeroLvLimit = reader.ReadInt32();
						break;
					}
					case 208:
					{
						TroopHeroCount = reader.ReadInt32();
						break;
					}
					case 216:
					{
						ShipLvLimit = reader.ReadInt32();
						break;
					}
					case 224:
					{
						MinimumTroops = reader.ReadInt32();
						break;
					}
					case 232:
					{
						ExploreEfficiency = reader.ReadInt32();
						break;
					}
					case 240:
					{
						Discount = reader.ReadInt32();
						break;
					}
					case 248:
					{
						Reward = reader.ReadInt32();
						break;
					}
					case 256:
					{
						ClickAudio = reader.ReadInt32();
						break;
					}
					case 264:
					{
						Story = reader.ReadInt32();
						break;
					}
					// Tag 282 is field 35, length-delimited (35 × 8 + 2). Interning lets rows with
					// the same background text share one string instance.
					case 282:
					{
						BG = string.Intern(reader.ReadString());
						break;
					}
					case 296:
					{
						Priority = reader.ReadInt32();
						break;
					}
					case 312:
					{
						HeroID = reader.ReadInt32();
						break;
					}
					// Tag 322 is field 40, a packed int32 list read like the earlier ones.
					case 322:
					{
						if(reader.ReadMessageStart()) 
						{
							while(!reader.ReachedLimit)
							{
                                int value = reader.ReadInt32();
                                xBuff.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 328:
					{
						AttrMultiplier = reader.ReadInt32();
						break;
					}
					case 336:
					{
						Pack = reader.ReadInt32();
						break;
					}
					// Field 43 map entries put the key in sub-field 1 and the value in sub-field
					// 2, each defaulting to 0 if absent. A repeated key makes Add throw and aborts
					// decoding of the row.
					case 346:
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
                            xAttrInfos.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					case 352:
					{
						TotalAttrMultiplier = reader.ReadInt32();
						break;
					}
					// Field 45 uses the same entry layout and duplicate-key rule as AttrInfos.
					case 362:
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
                            xHeroAffixInfo.Add(key, value);
							reader.ReadMessageEnd(false);
                        }
						break;
					}
					case 368:
					{
						NextRewardLevel = reader.ReadInt32();
						break;
					}
					
					// Unhandled tags, including fields 2, 34, 36 and 38, which this row never
					// reads, are skipped so the reader stays aligned on the next tag.
					default: reader.SkipLastField(); break;
				}
			}
            // The pooled builders are copied to arrays here, before their handles are disposed at
            // the end of the constructor.
            Buildings = xBuildings.ToArray();
            CostMaterial = xCostMaterial.ToArray();
            BlueprintUnlock = xBlueprintUnlock.ToArray();
            Buff = xBuff.ToArray();
            AttrInfos = xAttrInfos;
            HeroAffixInfo = xHeroAffixInfo;
		}
	}
}
