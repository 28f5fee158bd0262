/*
 * Decodes the pack table into a dictionary of records keyed by int, plus a separate list of IDs
 * read from field 3. Each map entry's nested message is parsed by CSoldierPackCfg, which collects
 * two packed int lists into arrays. The table is loaded lazily through Instance and can be
 * replaced with Reload.
 */
using System.Collections.Generic;
using UnityEngine;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	/// <summary>
	/// 资源包表
	/// </summary>
	public sealed class CSoldierPack : ConfigBase<CSoldierPack, CSoldierPackCfg, int>, IConfig<CSoldierPackCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/SoldierPack.bytes";
		public const string FileName = "SoldierPack.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CSoldierPackCfg> Configs { get; }
		/// <summary>
		/// Filled in the order stored in the data; this code neither sorts it nor checks it against
		/// Configs.
		/// </summary>
		public IReadOnlyList<int> SortedIDs { get; }

		public CSoldierPack(CodedInputStream reader)
		{
			CfgCount = 0;
			var configs = new Dictionary<int, CSoldierPackCfg>();
			// A pooled list, disposed when the constructor exits, after SortedIDs has been copied
			// from it.
			using var _tSortedIDSp= ListPool<int>.Get(out var SortedIDtmp);
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// CfgCount
						CfgCount = reader.ReadInt32();
						// Capacity is reserved only before any entry exists, so entries read
						// earlier are never thrown away.
						if (CfgCount > 0 && configs.Count == 0)
							configs = new Dictionary<int, CSoldierPackCfg>(CfgCount);
						break;
					}
					case 18: {
						// Configs
						if (reader.ReadMessageStart()) {
							int _key_Configs = 0;
							// An entry with no field 2 leaves a null record under its key.
							CSoldierPackCfg _value_Configs = null;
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
											_value_Configs = new CSoldierPackCfg(reader);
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
							// Throws if the same key occurs twice, stopping the load.
							configs.Add(_key_Configs, _value_Configs);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Tag 26 is field 3, length-delimited: packed varints read until the nested
					// limit.
					case 26: {
						// SortedIDs
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								var temp = reader.ReadInt32();
								SortedIDtmp.Add(temp);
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
			Configs = configs;
			// Copied to an array before the pooled list is disposed.
			SortedIDs = SortedIDtmp.ToArray();
		}

		static CSoldierPack sInstance;
		public static CSoldierPack Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		/// <summary>
		/// Null for an absent ID; the first call loads the table.
		/// </summary>
		public static CSoldierPackCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
		public static new int Count => Instance.Configs.Count;
		public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
		/// <summary>
		/// Replaces the cached table; records already fetched keep the old values.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// 资源包表 单条
	/// </summary>
	public sealed class CSoldierPackCfg : ICfgProtoBase
	{
		public int ID { get; }
		/// <summary>
		/// 最低战力
		/// </summary>
		public int PowerMin { get; }
		/// <summary>
		/// 产出宝石包
		/// </summary>
		public IReadOnlyList<int> GemPack { get; }
		/// <summary>
		/// 一般资源包
		/// </summary>
		public IReadOnlyList<int> Pack { get; }

		/// <summary>
		/// Known tags are 8, 24, 34 and 42 (fields 1, 3, 4 and 5). Any field 2 falls to the default
		/// branch and is skipped.
		/// </summary>
		public CSoldierPackCfg(CodedInputStream reader)
		{
			uint tag;
			ID = 0;
			PowerMin = 0;
			// Both lists come from the pool and are disposed on exit, hence the ToArray copies
			// below.
			using var _tGemPacklSp= ListPool<int>.Get(out var GemPacktmp);
			using var _tPacklSp= ListPool<int>.Get(out var Packtmp);
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						// ID
						ID = reader.ReadInt32();
						break;
					}
					case 24: {
						// PowerMin
						PowerMin = reader.ReadInt32();
						break;
					}
					case 34: {
						// GemPack
						if (reader.ReadMessageStart()) {
							// Reads values until the nested limit; an empty run adds nothing,
							// leaving an empty array.
							while (!reader.ReachedLimit) {
								var temp = reader.ReadInt32();
								GemPacktmp.Add(temp);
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
			// Copies made before disposal so the public arrays do not share the pooled lists.
			GemPack = GemPacktmp.ToArray();
			Pack = Packtmp.ToArray();
		}
	}
}
