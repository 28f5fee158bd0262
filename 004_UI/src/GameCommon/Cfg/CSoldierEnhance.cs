/*
 * Decodes a protobuf-encoded table into a read-only lookup of records keyed by int, and exposes it
 * through a lazily created static instance. The table constructor reads top-level fields in any
 * order until ReadTag returns 0. For each map entry it hands the nested message to the
 * CSoldierEnhanceCfg constructor, which reads its own fields the same way. The first call to
 * Instance, I, Count or ContainsKey loads the table from AssetPath, and Reload swaps in a freshly
 * loaded instance.
 */
using System.Collections.Generic;
using UnityEngine;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	/// <summary>
	/// 强化神器表
	/// </summary>
	public sealed class CSoldierEnhance : ConfigBase<CSoldierEnhance, CSoldierEnhanceCfg, int>, IConfig<CSoldierEnhanceCfg, int>
	{
		/// <summary>
		/// Both Instance and Reload load from this path.
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/SoldierEnhance.bytes";
		public const string FileName = "SoldierEnhance.bytes";

		/// <summary>
		/// Stored as read from field 1; it is not checked against the number of entries actually
		/// parsed.
		/// </summary>
		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CSoldierEnhanceCfg> Configs { get; }
		public int MinLevel { get; }
		public int MaxLevel { get; }

		public CSoldierEnhance(CodedInputStream reader)
		{
			CfgCount = 0;
			var configs = new Dictionary<int, CSoldierEnhanceCfg>();
			MinLevel = 0;
			MaxLevel = 0;
			uint tag;
			// Each tag is (field number << 3) | wire type: 8 is field 1 as a varint, 18 is field 2
			// length-delimited, and 24 and 32 are fields 3 and 4 as varints.
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// CfgCount
						CfgCount = reader.ReadInt32();
						// Presizes only while the dictionary is still empty. A count of 40 read
						// before any entry reserves room for 40, while a count that arrives after
						// entries leaves the filled dictionary in place instead of discarding it.
						if (CfgCount > 0 && configs.Count == 0)
							configs = new Dictionary<int, CSoldierEnhanceCfg>(CfgCount);
						break;
					}
					case 18: {
						// Configs
						if (reader.ReadMessageStart()) {
							// An entry missing field 1 is stored under key 0, and one missing
							// field 2 stores a null record.
							int _key_Configs = 0;
							CSoldierEnhanceCfg _value_Configs = null;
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
											_value_Configs = new CSoldierEnhanceCfg(reader);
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
							// Dictionary.Add throws on a repeated key, so two entries with the
							// same ID abort loading of the whole table.
							configs.Add(_key_Configs, _value_Configs);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 24: {
						// MinLevel
						MinLevel = reader.ReadInt32();
						break;
					}
					case 32: {
						// MaxLevel
						MaxLevel = reader.ReadInt32();
						break;
					}
					// Unknown tags are skipped instead of failing. This includes a known field
					// number sent with another wire type, such as tag 10 for field 1.
					default:
						// skip unknown field
						reader.SkipLastField();
						break;
				}
			}
			Configs = configs;
		}

		static CSoldierEnhance sInstance;
		/// <summary>
		/// Built once through the inherited CreateInstance and cached in sInstance until Reload
		/// replaces it.
		/// </summary>
		public static CSoldierEnhance Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		/// <summary>
		/// Returns null rather than throwing when the ID is absent, so callers must check the
		/// result.
		/// </summary>
		public static CSoldierEnhanceCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
		public static new int Count => Instance.Configs.Count;
		public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		/// <summary>
		/// Records already fetched from the previous instance keep their old values after the swap.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// 强化神器表 单条
	/// </summary>
	public sealed class CSoldierEnhanceCfg : ICfgProtoBase
	{
		public int ID { get; }
		public int Stage { get; }
		/// <summary>
		/// 事件ID
		/// </summary>
		[ClientOnly]
		public int EventID { get; }
		/// <summary>
		/// 道具ID（道具专属）
		/// </summary>
		public int ItemID { get; }
		/// <summary>
		/// 解锁道具数量（道具专属）
		/// </summary>
		public int ActivateCost { get; }
		/// <summary>
		/// 单次历练所需道具（道具专属）
		/// </summary>
		public int PerDrillCost { get; }
		/// <summary>
		/// 所需玩家等级
		/// </summary>
		public int PlayerLv { get; }
		/// <summary>
		/// 提升属性，[元素buffid,百分比] 例: [1,3000](将领1属性伤害+30%)
		/// </summary>
		public IReadOnlyList<int> Buff { get; }
		/// <summary>
		/// 声望奖励
		/// </summary>
		public int Reputation { get; }
		/// <summary>
		/// 属性变化(激活后永久加成) 字典: { 目标属性(AttrType), 变化值(万分比) }
		/// </summary>
		public IReadOnlyDictionary<int, int> AffixInfos { get; }
		/// <summary>
		/// 累计属性变化(激活后永久加成) 字典: { 目标属性(AttrType), 变化值(万分比) }
		/// </summary>
		public IReadOnlyDictionary<int, int> TotalAffixInfos { get; }

		/// <summary>
		/// Every property starts at its default, so a field absent from the data reads as 0, an
		/// empty list or an empty dictionary.
		/// </summary>
		public CSoldierEnhanceCfg(CodedInputStream reader)
		{
			uint tag;
			ID = 0;
			Stage = 0;
			EventID = 0;
			ItemID = 0;
			ActivateCost = 0;
			PerDrillCost = 0;
			PlayerLv = 0;
			// Disposed when the constructor exits because of using var, which is why Buff is given
			// a copy at the end.
			using var _tBufflSp= ListPool<int>.Get(out var Bufftmp);
			Reputation = 0;
			var AffixInfostmp = new Dictionary<int, int>();
			var TotalAffixInfostmp = new Dictionary<int, int>();
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// ID
						ID = reader.ReadInt32();
						break;
					}
					case 16: {
						// Stage
						Stage = reader.ReadInt32();
						break;
					}
					case 24: {
						// EventID
						EventID = reader.ReadInt32();
						break;
					}
					case 32: {
						// ItemID
						ItemID = reader.ReadInt32();
						break;
					}
					case 40: {
						// ActivateCost
						ActivateCost = reader.ReadInt32();
						break;
					}
					case 48: {
						// PerDrillCost
						PerDrillCost = reader.ReadInt32();
						break;
					}
					case 56: {
						// PlayerLv
						PlayerLv = reader.ReadInt32();
						break;
					}
					// Tag 66 is field 8, length-delimited: a packed run of varints read until the
					// nested limit is reached. A run such as 1, 3000 is appended as two values in
					// that order.
					case 66: {
						// Buff
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								var temp = reader.ReadInt32();
								Bufftmp.Add(temp);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 72: {
						// Reputation
						Reputation = reader.ReadInt32();
						break;
					}
					// Tag 82 is field 10. Each occurrence carries one key/value entry, with key 1
					// and value 2 defaulting to 0 when missing.
					case 82: {
						// AffixInfos
						if (reader.ReadMessageStart()) {
							int _key_AffixInfos = 0;
							int _value_AffixInfos = 0;
							uint _tag_AffixInfos;
							while ((_tag_AffixInfos = reader.ReadTag()) != 0) {
								switch (_tag_AffixInfos) {
									case 8: {
										// _key_AffixInfos
										_key_AffixInfos = reader.ReadInt32();
										break;
									}
									case 16: {
										// _value_AffixInfos
										_value_AffixInfos = reader.ReadInt32();
										break;
									}
									default:
										// skip unknown field
										reader.SkipLastField();
										break;
								}
							}
							// A repeated attribute key throws here and stops the load.
							AffixInfostmp.Add(_key_AffixInfos, _value_AffixInfos);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Tag 90 is field 11, with the same entry layout as AffixInfos.
					case 90: {
						// TotalAffixInfos
						if (reader.ReadMessageStart()) {
							int _key_TotalAffixInfos = 0;
							int _value_TotalAffixInfos = 0;
							uint _tag_TotalAffixInfos;
							while ((_tag_TotalAffixInfos = reader.ReadTag()) != 0) {
								switch (_tag_TotalAffixInfos) {
									case 8: {
										// _key_TotalAffixInfos
										_key_TotalAffixInfos = reader.ReadInt32();
										break;
									}
									case 16: {
										// _value_TotalAffixInfos
										_value_TotalAffixInfos = reader.ReadInt32();
										break;
									}
									default:
										// skip unknown field
										reader.SkipLastField();
										break;
								}
							}
							TotalAffixInfostmp.Add(_key_TotalAffixInfos, _value_TotalAffixInfos);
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
			// Copies the pooled list into an array before the pool handle is disposed.
			Buff = Bufftmp.ToArray();
			AffixInfos = AffixInfostmp;
			TotalAffixInfos = TotalAffixInfostmp;
		}
	}
}
