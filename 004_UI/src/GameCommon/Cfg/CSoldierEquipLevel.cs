using System;
using System.Collections.Generic;
using UnityEngine;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	/// <summary>
	/// 神器装备表
	/// </summary>
	public sealed class CSoldierEquipLevel : ConfigBase<CSoldierEquipLevel, CSoldierEquipLevelCfg, int>, IConfig<CSoldierEquipLevelCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/SoldierEquipLevel.bytes";
		public const string FileName = "SoldierEquipLevel.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CSoldierEquipLevelCfg> Configs { get; }
		/// <summary>
		/// 解锁装备格子条件
		/// </summary>
		public IReadOnlyDictionary<int, int> UnlockCondition { get; }
		/// <summary>
		/// 装备格子能升级的最大装备等级
		/// </summary>
		public IReadOnlyDictionary<int, int> MaxLevel { get; }

		public CSoldierEquipLevel(CodedInputStream reader)
		{
			CfgCount = 0;
			var configs = new Dictionary<int, CSoldierEquipLevelCfg>();
			var UnlockConditiontmp = new Dictionary<int, int>();
			var MaxLeveltmp = new Dictionary<int, int>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// CfgCount
						CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && configs.Count == 0)
							configs = new Dictionary<int, CSoldierEquipLevelCfg>(CfgCount);
						break;
					}
					case 18: {
						// Configs
						if (reader.ReadMessageStart()) {
							int _key_Configs = 0;
							CSoldierEquipLevelCfg _value_Configs = null;
							uint _tag_Configs;
							while ((_tag_Configs = reader.ReadTag()) != 0) {
								switch (_tag_Configs) {
									case 8: {
										// _key_Configs
										_key_Configs = reader.ReadInt32();
										break;
									}
									case 18: {
										// _value_Configs
										if (reader.ReadMessageStart()) {
											_value_Configs = new CSoldierEquipLevelCfg(reader);
											reader.ReadMessageEnd(false);
										}
										break;
									}
									default:
										// skip unknown field
										reader.SkipLastField();
										break;
								}
							}
							configs.Add(_key_Configs, _value_Configs);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 26: {
						// UnlockCondition
						if (reader.ReadMessageStart()) {
							int _key_UnlockCondition = 0;
							int _value_UnlockCondition = 0;
							uint _tag_UnlockCondition;
							while ((_tag_UnlockCondition = reader.ReadTag()) != 0) {
								switch (_tag_UnlockCondition) {
									case 8: {
										// _key_UnlockCondition
										_key_UnlockCondition = reader.ReadInt32();
										break;
									}
									case 16: {
										// _value_UnlockCondition
										_value_UnlockCondition = reader.ReadInt32();
										break;
									}
									default:
										// skip unknown field
										reader.SkipLastField();
										break;
								}
							}
							UnlockConditiontmp.Add(_key_UnlockCondition, _value_UnlockCondition);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 34: {
						// MaxLevel
						if (reader.ReadMessageStart()) {
							int _key_MaxLevel = 0;
							int _value_MaxLevel = 0;
							uint _tag_MaxLevel;
							while ((_tag_MaxLevel = reader.ReadTag()) != 0) {
								switch (_tag_MaxLevel) {
									case 8: {
										// _key_MaxLevel
										_key_MaxLevel = reader.ReadInt32();
										break;
									}
									case 16: {
										// _value_MaxLevel
										_value_MaxLevel = reader.ReadInt32();
										break;
									}
									default:
										// skip unknown field
										reader.SkipLastField();
										break;
								}
							}
							MaxLeveltmp.Add(_key_MaxLevel, _value_MaxLevel);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					default:
						// skip unknown field
						reader.SkipLastField();
						break;
				}
			}
			Configs = configs;
			UnlockCondition = UnlockConditiontmp;
			MaxLevel = MaxLeveltmp;
		}

		static CSoldierEquipLevel sInstance;
		public static CSoldierEquipLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CSoldierEquipLevelCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
		public static new int Count => Instance.Configs.Count;
		public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// 神器装备表 单条
	/// </summary>
	public sealed class CSoldierEquipLevelCfg : ICfgProtoBase
	{
		private string mEquipName;
		private string mEquipDesc;
		public int ID { get; }
		/// <summary>
		/// 装备种类
		/// </summary>
		public int EquipType { get; }
		/// <summary>
		/// 加成神器属性
		/// </summary>
		public int SoldierType { get; }
		/// <summary>
		/// 装备等级
		/// </summary>
		public int EquipLevel { get; }
		/// <summary>
		/// 加成神器属性 {被加成的神器类型 }
		/// </summary>
		public IReadOnlyList<int> PropType { get; }
		/// <summary>
		/// 强化条件：募兵令  万分比,无则传0
		/// </summary>
		public int UpdateCondition { get; }
		/// <summary>
		/// 强化所需材料(道具id,数量)
		/// </summary>
		public IReadOnlyList<int> CostMaterial { get; }
		/// <summary>
		/// 装备图标
		/// </summary>
		[ClientOnly]
		public string DKEquipIcon { get; }
		/// <summary>
		/// 部件ID
		/// </summary>
		public int EquipId { get; }
		public IReadOnlyDictionary<int, long> AttrInfos { get; }

		public CSoldierEquipLevelCfg(CodedInputStream reader)
		{
			uint tag;
			DKEquipIcon = "";
			ID = 0;
			EquipType = 0;
			SoldierType = 0;
			EquipLevel = 0;
			using var _tPropTypelSp= ListPool<int>.Get(out var PropTypetmp);
			UpdateCondition = 0;
			using var _tCostMateriallSp= ListPool<int>.Get(out var CostMaterialtmp);
			DKEquipIcon = "";
			EquipId = 0;
			var AttrInfostmp = new Dictionary<int, long>();
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// ID
						ID = reader.ReadInt32();
						break;
					}
					case 16: {
						// EquipType
						EquipType = reader.ReadInt32();
						break;
					}
					case 24: {
						// SoldierType
						SoldierType = reader.ReadInt32();
						break;
					}
					case 32: {
						// EquipLevel
						EquipLevel = reader.ReadInt32();
						break;
					}
					case 42: {
						// PropType
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								var temp = reader.ReadInt32();
								PropTypetmp.Add(temp);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 48: {
						// UpdateCondition
						UpdateCondition = reader.ReadInt32();
						break;
					}
					case 58: {
						// CostMaterial
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								var temp = reader.ReadInt32();
								CostMaterialtmp.Add(temp);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 66: {
						// DKEquipIcon
						DKEquipIcon = String.Intern(reader.ReadString());
						break;
					}
					case 88: {
						// EquipId
						EquipId = reader.ReadInt32();
						break;
					}
					case 98: {
						// AttrInfos
						if (reader.ReadMessageStart()) {
							int _key_AttrInfos = 0;
							long _value_AttrInfos = 0;
							uint _tag_AttrInfos;
							while ((_tag_AttrInfos = reader.ReadTag()) != 0) {
								switch (_tag_AttrInfos) {
									case 8: {
										// _key_AttrInfos
										_key_AttrInfos = reader.ReadInt32();
										break;
									}
									case 16: {
										// _value_AttrInfos
										_value_AttrInfos = reader.ReadInt64();
										break;
									}
									default:
										// skip unknown field
										reader.SkipLastField();
										break;
								}
							}
							AttrInfostmp.Add(_key_AttrInfos, _value_AttrInfos);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					default:
						// skip unknown field
						reader.SkipLastField();
						break;
				}
			}
			PropType = PropTypetmp.ToArray();
			CostMaterial = CostMaterialtmp.ToArray();
			AttrInfos = AttrInfostmp;
		}
		/// <summary>
		/// for TXT_SoldierEquipLevel_EquipName_{id}
		/// </summary>
		public string EquipName => mEquipName != null 
				? mEquipName : mEquipName = 
#if UNITY_EDITOR
		CfgHelper.CheckAndConvertCfgTxt(String.Intern($"TXT_SoldierEquipLevel_EquipName_{ID}"));
#else
		 CfgHelper.CheckAndConvertCfgTxtToEmpty(String.Intern($"TXT_SoldierEquipLevel_EquipName_{ID}"));
#endif
		/// <summary>
		/// for TXT_SoldierEquipLevel_EquipDesc_{id}
		/// </summary>
		public string EquipDesc => mEquipDesc != null 
				? mEquipDesc : mEquipDesc = 
#if UNITY_EDITOR
		CfgHelper.CheckAndConvertCfgTxt(String.Intern($"TXT_SoldierEquipLevel_EquipDesc_{ID}"));
#else
		 CfgHelper.CheckAndConvertCfgTxtToEmpty(String.Intern($"TXT_SoldierEquipLevel_EquipDesc_{ID}"));
#endif
	}
}
