using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
	/// <summary>
	/// 消耗品类配置
	/// </summary>
	public sealed class CItemCfg : ICfgProtoBase
	{
		/// <summary>
		/// Field 1, read under tag 8 (1 &lt;&lt; 3 | 0 for a varint). Every tag in the switch below
		/// is field number times 8 plus the wire type.
		/// </summary>
		public int ID { get; }
		
		/// <summary>
		/// 道具类型ID
		/// </summary>
		public int Type { get; }
		
		/// <summary>
		/// 道具子类型
		/// </summary>
		public int SubType { get; }
		
		/// <summary>
		/// 道具使用类型
		/// </summary>
		public int UseType { get; }

		/// <summary>UseType values by name: 1 is used on obtain and takes no storage space (StorageMeta).</summary>
		public static class EnumUseType
		{
			public const int UseImmediate = 1;
		}

        /// <summary>
        /// 道具使用效果
        /// </summary>
        public int UseEffect { get; }

        /// <summary>
        /// 使用参数，考虑多参数使用场景，数组方式获取
        /// </summary>
        public IReadOnlyList<int> UseParameter { get; }
		
		/// <summary>
		/// Field 9, read as a protobuf bool.
		/// </summary>
		public bool IsCount { get; }
		
		/// <summary>
		/// 获取对应道具ID，在界面上点击道具后跳转道具获取界面
		/// </summary>
		public IReadOnlyList<int> ObtainID { get; }
		
		/// <summary>
		/// Field 12, kept as an int rather than a bool.
		/// </summary>
		public int IsDelete { get; }
		
		/// <summary>
		/// 价值评估，单位为体力参考值（实际定价要参考所有道具的定价）
		/// </summary>
		public long Value { get; }
		
		/// <summary>
		/// 品阶
		/// </summary>
		public int Tier { get; }
		
		/// <summary>
		/// 图纸参数，影响制作所消耗的道具数量，初始图纸为100%，+1级额外增加该值
		/// </summary>
		public int Blueprint { get; }
		
		/// <summary>
		/// 品系优势时单价未定价元素计算结果（元素部分进行修正），如针对工坊“比例”，道具的单价A(新)=A + 2.5 × A × (0.02 × 工坊比例 + 0.02 × 品阶 - 0.02)
		/// </summary>
		public int DiscountEnergy { get; }
		
		/// <summary>
		/// 品系劣势时单价未定价元素计算结果（元素部分进行修正），如针对工坊“比例”，道具的单价A(新)=A + 2.5 × A × (0.02 × 工坊比例 + 0.02 × 品阶 - 0.02)
		/// </summary>
		public int SurchargeEnergy { get; }
		
		/// <summary>
		/// 品系中立时单价未定价元素计算结果（元素部分进行修正），如针对工坊“比例”，道具的单价A(新)=A + 2.5 × A × (0.02 × 工坊比例 + 0.02 × 品阶 - 0.02)
		/// </summary>
		public int SuggestEnergy { get; }
		
		/// <summary>
		/// 用于代币组合制作的额外晶能系数
		/// </summary>
		public int SpeedUpEnergy { get; }

        /// <summary>
        /// 图标地址
        /// </summary>
        [ClientOnly]
        public string DKIcon { get; }

        /// <summary>
        /// 小图标地址
        /// </summary>
        [ClientOnly]
        public string DKMiniIcon { get; }
		
		/// <summary>
		/// 预制体地址
		/// </summary>
		[ClientOnly]
		public string DKPrefab { get; }

        /// <summary>
        /// 物品背景框显示
        /// </summary>
        [ClientOnly]
        public string DKBackground { get; }

        /// <summary>
        /// 道具过剩回收时提供的积分（距离上一次过剩过去30分钟重新计算），如铜过剩回收时提供1积分。。
        /// </summary>
        public int DiscountScore { get; }
		
		/// <summary>
		/// 资源点建筑层
		/// </summary>
		public int ResourceBuilding { get; }
		
		/// <summary>
		/// 道具重量值，用于计算道具占用玩家负重百分比
		/// </summary>
		public int ItemWeight { get; }
		
        /// <summary>
        /// 道具分类排序，暂只用于背包
        /// </summary>
        [ClientOnly]
        public int Order { get; }
		
		/// <summary>
		/// 物品使用后的存续时间
		/// </summary>
		public long ItemLife { get; }

        /// <summary>
        /// 关联英雄cfgid
        /// </summary>
        public int HeroCfgID { get; }

        /// <summary>
        /// Field 31, tag 248 (31 × 8 + 0).
        /// </summary>
        public int ShipEquipCfgID { get; }

        /// <summary>
        /// Packed field 32, tag 258 (32 × 8 + 2). Holds 64-bit values alongside the 32-bit
        /// UseParameter list.
        /// </summary>
        public IReadOnlyList<long> UseParameterLong { get; }

        public long AbsoluteExpireTime { get; }

        /// <summary>
        /// Field 34. Defaults to false when the field is absent.
        /// </summary>
        public bool IsExpireItem { get; }

        public int ItemProductType { get; }

        /// <summary>
        /// Reads one item message until ReadTag returns 0, meaning the end of the message or its
        /// length limit. Any field left unread keeps its default: 0, false, an empty string or an
        /// empty array.
        /// </summary>
        public CItemCfg(CodedInputStream reader)
		{
			DKIcon = "";
			DKMiniIcon = "";
			DKPrefab = "";
			DKBackground = "";
			ID = 0;
			Type = 0;
			SubType = 0;
			UseType = 0;
            UseEffect = 0;
            // Pooled lists hold the packed values only while parsing. They go back to the pool
            // when the constructor exits, so the properties must get copies made with ToArray.
            using var _1 = ListPool<int>.Get(out var UseParameter_0);
			IsCount = false;
			using var _2 = ListPool<int>.Get(out var ObtainID_0);
			IsDelete = 0;
			Value = 0L;
			Tier = 0;
			Blueprint = 0;
			DiscountEnergy = 0;
			SurchargeEnergy = 0;
			SuggestEnergy = 0;
			SpeedUpEnergy = 0;
			DKIcon = "";
			DKMiniIcon = "";
			DKPrefab = "";
			DKBackground = "";
			DiscountScore = 0;
			ResourceBuilding = 0;
			ItemWeight = 0;
			Order = 0;
			ItemLife = 0L;
            HeroCfgID = 0;
            ShipEquipCfgID = 0;
            using var _3 = ListPool<long>.Get(out var UseParameterLong_0);
            AbsoluteExpireTime = 0L;
            IsExpireItem = false;
            ItemProductType = 0;
            while (reader.ReadTag() != 0)
			{
				switch(reader.LastTag)
				{
					case 8: //ID
					{
						ID = reader.ReadInt32();
						break;
					}
					case 32: //Type
					{
						Type = reader.ReadInt32();
						break;
					}
					case 40: //SubType
					{
						SubType = reader.ReadInt32();
						break;
					}
					case 48: //UseType
					{
						UseType = reader.ReadInt32();
						break;
					}
                    case 56: //UseEffect
                    {
                        UseEffect = reader.ReadInt32();
                        break;
                    }
                    // Tag 66 is field 8 with wire type 2, a packed repeated int32.
                    // ReadMessageStart sets a length limit, and the loop reads varints until that
                    // limit is reached. A zero-length block adds nothing.
                    case 66: //UseParameter
					{
						// If the field appears more than once, values from each occurrence are
						// appended, not replaced.
						if (reader.ReadMessageStart())
						{
							while(!reader.ReachedLimit)
							{
								var value = reader.ReadInt32();
								UseParameter_0.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 72: //IsCount
					{
						IsCount = reader.ReadBool();
						break;
					}
					case 82: //ObtainID
					{
						if (reader.ReadMessageStart())
						{
							while(!reader.ReachedLimit)
							{
								var value = reader.ReadInt32();
								ObtainID_0.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 96: //IsDelete
					{
						IsDelete = reader.ReadInt32();
						break;
					}
					case 104: //Value
					{
						Value = reader.ReadInt64();
						break;
					}
					case 112: //Tier
					{
						Tier = reader.ReadInt32();
						break;
					}
					case 120: //Blueprint
					{
						Blueprint = reader.ReadInt32();
						break;
					}
					// Field numbers 16 and above need a two-byte tag, so 128 is field 16 as a
					// varint.
					case 128: //DiscountEnergy
					{
						DiscountEnergy = reader.ReadInt32();
						break;
					}
					case 136: //SurchargeEnergy
					{
						SurchargeEnergy = reader.ReadInt32();
						break;
					}
					case 144: //SuggestEnergy
					{
						SuggestEnergy = reader.ReadInt32();
						break;
					}
					case 152: //SpeedUpEnergy
					{
						SpeedUpEnergy = reader.ReadInt32();
						break;
					}
					case 162: //DKIcon
					{
						// Interning shares one string instance among the many rows that use the
						// same asset path.
						DKIcon = string.Intern(reader.ReadString());
						break;
					}
					case 170: //DKMiniIcon
					{
						DKMiniIcon = string.Intern(reader.ReadString());
						break;
					}
					case 178: //DKPrefab
					{
						DKPrefab = string.Intern(reader.ReadString());
						break;
					}
					case 186: //DKBackground
					{
						DKBackground = string.Intern(reader.ReadString());
						break;
					}
					case 200: //DiscountScore
					{
						DiscountScore = reader.ReadInt32();
						break;
					}
					case 208: //ResourceBuilding
					{
						ResourceBuilding = reader.ReadInt32();
						break;
					}
					case 216: //ItemWeight
					{
						ItemWeight = reader.ReadInt32();
						break;
					}
					case 224: //Order
					{
						Order = reader.ReadInt32();
						break;
					}
					case 232: //ItemLife
					{
						ItemLife = reader.ReadInt64();
						break;
					}
					case 240: //HeroCfgID
					{
						HeroCfgID = reader.ReadInt32();
						break;
					}
					case 248: //ShipEquipCfgID
					{
						ShipEquipCfgID = reader.ReadInt32();
						break;
					}
					case 258: //UseParameterLong
					{
						if (reader.ReadMessageStart())
						{
							while(!reader.ReachedLimit)
							{
								var value = reader.ReadInt64();
								UseParameterLong_0.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 264: //AbsoluteExpireTime
					{
						AbsoluteExpireTime = reader.ReadInt64();
						break;
					}
					case 272: //IsExpireItem
					{
						IsExpireItem = reader.ReadBool();
						break;
					}
					case 280: //ItemProductType
					{
						ItemProductType = reader.ReadInt32();
						break;
					}
					// Unknown fields are skipped so older code can read tables that have newer
					// columns.
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
			// Copied after the loop because the pooled lists are released when the constructor
			// returns.
			UseParameter = UseParameter_0.ToArray();
			ObtainID = ObtainID_0.ToArray();
			UseParameterLong = UseParameterLong_0.ToArray();
		}
		
		private string mName;
		/// <summary>
		/// The localization key is built from ID, for example "TXT_Item_Name_1001". It is resolved
		/// on first access and then cached. The ??= operator does not cache null, so a null result
		/// would be looked up again on every access.
		/// </summary>
		public string Name => mName ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Item_Name_{ID}"));
		
		private string mDesc;
		public string Desc => mDesc ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Item_Desc_{ID}"));
		
		private string mObtainTips;
		public string ObtainTips => mObtainTips ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Item_ObtainTips_{ID}"));

        private string mSubtitle;
		public string Subtitle => mSubtitle ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Item_Subtitle_{ID}"));

		/// <summary>
		/// Item kinds (Type) that UIBubbleTip names, as StorageConst numbers them: hero skins, ship
		/// equipment components and hero equipment.
		/// </summary>
		public static class TbType
		{
			public const int Skin = GameCommon.Const.StorageConst.ITEM_TYPE_HERO_SKIN;
			public const int Component = GameCommon.Const.StorageConst.ITEM_TYPE_SHIP_EQUIP;
			public const int HeroEquip = GameCommon.Const.StorageConst.ITEM_TYPE_HERO_EQUIP;
		}

		/// <summary>
		/// Use effects (UseEffect) that UIBubbleTip names, as ItemUseEffect numbers them. The code gives
		/// the portal appearance and carousel items no value and ItemUseEffect has none for them, so
		/// they follow its last one (30).
		/// </summary>
		public static class TbUseEffect
		{
			public const int OpenPackage = GameCommon.Const.ItemUseEffect.EffectTypeReward;
			public const int ExchangePackage = GameCommon.Const.ItemUseEffect.EffectTypeSelectBox;
			public const int LandSkin = GameCommon.Const.ItemUseEffect.EffectTypeSkin;
			public const int AvatarFrame = GameCommon.Const.ItemUseEffect.EffectTypeFrame;
			public const int ShipSkin = GameCommon.Const.ItemUseEffect.EffectTypeShipSkin;
			public const int TitlePack = GameCommon.Const.ItemUseEffect.EffectTypeTitle;
			public const int ShipModel = GameCommon.Const.ItemUseEffect.EffectTypeAddShip;
			public const int PortalAppearancePackage = 31;
			public const int CarouselTicket = 32;
			public const int CarouselMusic = 33;
		}

		/// <summary>
		/// Single items that UIBubbleTip describes apart. The code gives them no ids; they take 1 and 2,
		/// below the item ids the code names (ResID starts at 1001).
		/// </summary>
		public static class TbID
		{
			public const int ChargeBack = 1;
			public const int SafeDeposit = 2;
		}
    }

}
