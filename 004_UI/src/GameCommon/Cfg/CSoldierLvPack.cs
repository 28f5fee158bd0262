/*
 * Decodes the level-pack table. The outer constructor collects protobuf map entries into a
 * dictionary keyed by int, and each nested message is parsed by CSoldierLvPackCfg, which gathers
 * two packed int lists into arrays. The static Instance loads the table on first access, and
 * Reload replaces it.
 */
using System.Collections.Generic;
using UnityEngine;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	/// <summary>
	/// 神器等级礼包
	/// </summary>
	public sealed class CSoldierLvPack : ConfigBase<CSoldierLvPack, CSoldierLvPackCfg, int>, IConfig<CSoldierLvPackCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/SoldierLvPack.bytes";
		public const string FileName = "SoldierLvPack.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CSoldierLvPackCfg> Configs { get; }

		/// <summary>
		/// Reads fields in any order until ReadTag returns 0. Tag 8 is the count and tag 18 is one
		/// map entry.
		/// </summary>
		public CSoldierLvPack(CodedInputStream reader)
		{
			CfgCount = 0;
			var configs = new Dictionary<int, CSoldierLvPackCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// CfgCount
						CfgCount = reader.ReadInt32();
						// Reserves capacity only when no entry has been added yet, so a late count
						// never discards parsed entries.
						if (CfgCount > 0 && configs.Count == 0)
							configs = new Dictionary<int, CSoldierLvPackCfg>(CfgCount);
						break;
					}
					case 18: {
						// Configs
						if (reader.ReadMessageStart()) {
							// Missing key or value parts leave key 0 or a null record in the
							// dictionary.
							int _key_Configs = 0;
							CSoldierLvPackCfg _value_Configs = null;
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
											_value_Configs = new CSoldierLvPackCfg(reader);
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
							// Throws on a repeated key, which aborts the whole load.
							configs.Add(_key_Configs, _value_Configs);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Unknown tags are skipped, so extra fields in the data do not break parsing.
					default:
						// skip unknown field
						reader.SkipLastField();
						break;
				}
			}
			Configs = configs;
		}

		static CSoldierLvPack sInstance;
		public static CSoldierLvPack Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		/// <summary>
		/// Yields null for an unknown ID; the first call also triggers loading.
		/// </summary>
		public static CSoldierLvPackCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
		public static new int Count => Instance.Configs.Count;
		public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		/// <summary>
		/// Fetched records from the old instance are not updated.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// 神器等级礼包 单条
	/// </summary>
	public sealed class CSoldierLvPackCfg : ICfgProtoBase
	{
		public int ID { get; }
		/// <summary>
		/// 神器类型
		/// </summary>
		public int SoldierType { get; }
		/// <summary>
		/// 神器等级
		/// </summary>
		public int SoldierLv { get; }
		/// <summary>
		/// 充值金额，[0] = 原价，[1] = 优惠价(单位美分)
		/// </summary>
		public IReadOnlyList<int> RechargeAmount { get; }
		/// <summary>
		/// 产出礼包,多个礼包ID
		/// </summary>
		public IReadOnlyList<int> Pack { get; }

		/// <summary>
		/// Fields 1 to 3 are varints (tags 8, 16, 24). Fields 4 and 5 are packed lists (tags 34,
		/// 42), and a list absent from the data ends up as an empty array.
		/// </summary>
		public CSoldierLvPackCfg(CodedInputStream reader)
		{
			uint tag;
			ID = 0;
			SoldierType = 0;
			SoldierLv = 0;
			// Both pooled lists are disposed when the constructor returns, so their contents are
			// copied out first.
			using var _tRechargeAmountlSp= ListPool<int>.Get(out var RechargeAmounttmp);
			using var _tPackSp= ListPool<int>.Get(out var Packtmp);
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// ID
						ID = reader.ReadInt32();
						break;
					}
					case 16: {
						// SoldierType
						SoldierType = reader.ReadInt32();
						break;
					}
					case 24: {
						// SoldierLv
						SoldierLv = reader.ReadInt32();
						break;
					}
					case 34: {
						// RechargeAmount
						if (reader.ReadMessageStart()) {
							// Reads varints until the nested limit. Two stored amounts produce a
							// two-element list in stored order.
							while (!reader.ReachedLimit) {
								var temp = reader.ReadInt32();
								RechargeAmounttmp.Add(temp);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 42: {
						// Pack
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								var temp = reader.ReadInt32();
								Packtmp.Add(temp);
							}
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
			// Copies taken before disposal keep the public arrays independent of the pool.
			RechargeAmount = RechargeAmounttmp.ToArray();
			Pack = Packtmp.ToArray();
		}
	}
}
