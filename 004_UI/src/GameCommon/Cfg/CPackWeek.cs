/*
 * Decodes PackWeek.bytes into Configs, which holds CPackWeekCfg rows keyed by int, plus two
 * int-to-int maps (TimeCycleIndexIds and PackIds) and a flat WeekIds list. The table constructor
 * reads top-level fields 1 to 5 and hands each embedded row to CPackWeekCfg. CPackWeekCfg in turn
 * hands each PackInfos value to the CWeekPackInfo constructor, all on one shared reader. The table
 * is cached in sInstance and built on first access through Instance, which I, Count and
 * ContainsKey go through; Reload replaces it. The maps and the list are read as stored, and
 * nothing here checks them against the rows.
 */
#pragma warning disable CS1591

using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;

namespace GameCommon.Cfg
{
	/// <summary>
	/// @classname: CPackWeek
	/// @comment: 周购买礼包
	/// @classindex: 1
	/// </summary>
	public sealed class CPackWeek : ConfigBase<CPackWeek,CPackWeekCfg, int>, IConfig<CPackWeekCfg, int>, ICfgBase, ICfgProtoBase {
		/// <summary>
		/// 获取Asset路径
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackWeek.bytes";

		/// <summary>
		/// 获取文件名
		/// </summary>
		public const string FileName = "PackWeek.bytes";

		/// <summary>
		/// The cached table; null until it is loaded.
		/// </summary>
		private static CPackWeek sInstance = null;
		/// <summary>配置组中的配置的数量</summary> 
		public int CfgCount { get; }
		/// <summary>配置组字典</summary> 
		public IReadOnlyDictionary<int,CPackWeekCfg> Configs { get; }
		/// <summary>创建的Protobuf表格的数据,转为Key,Value的数据存在该字典中:时间轴ID,周ID</summary> 
		public IReadOnlyDictionary<int,int> TimeCycleIndexIds { get; }
		/// <summary>创建的Protobuf表格的数据,转为Key,Value的数据存在该字典中:周的索引,礼包ID</summary> 
		public IReadOnlyDictionary<int,int> PackIds { get; }
		/// <summary>周ID</summary> 
		public IReadOnlyList<int> WeekIds { get; }

		public CPackWeek(CodedInputStream reader)
		{
			CfgCount = default(int);
			var _tempConfigs = new Dictionary<int,CPackWeekCfg>();
			var _tempTimeCycleIndexIds = new Dictionary<int,int>();
			var _tempPackIds = new Dictionary<int,int>();
			// WeekIds gather in a pooled list and are copied into an array after the loop, before
			// the pooled list is disposed.
			using var pooled1_4 = ListPool<int>.Get(out var _tempWeekIds);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						CfgCount = reader.ReadInt32();
						// Presizes the row dictionary only while it is still empty. For example,
						// CfgCount 52 read first gives capacity 52.
						if (CfgCount > 0 && _tempConfigs.Count == 0)
						{
							_tempConfigs = new Dictionary<int,CPackWeekCfg>(CfgCount);
						}
					}
					continue;
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Each row entry has the key in field 1 and an embedded CPackWeekCfg
							// in field 2; missing parts store 0 or null.
							int key = 0;
							CPackWeekCfg value = default(CPackWeekCfg);
							while ((tag = reader.ReadTag()) != 0)
							{
								switch(tag)
								{
								//1
								case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
									key = reader.ReadInt32();
									break;
								//2
								case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
									if(reader.ReadMessageStart())
									{
										value = new CPackWeekCfg(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// A duplicate row key makes Add throw.
							_tempConfigs.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				//3
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Both key and value are varints here (tags 8 and 16). An entry with
							// only a key stores value 0, so an entry holding just key 7 maps 7 to
							// 0.
							int key = 0;
							int value = 0;
							while ((tag = reader.ReadTag()) != 0)
							{
								switch(tag)
								{
								//1
								case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
									key = reader.ReadInt32();
									break;
								//2
								case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
									value = reader.ReadInt32();
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// Repeated keys make Add throw, as they do for rows.
							_tempTimeCycleIndexIds.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				//4
				case (4 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Uses the same varint entry layout as TimeCycleIndexIds; a missing
							// value also gives 0.
							int key = 0;
							int value = 0;
							while ((tag = reader.ReadTag()) != 0)
							{
								switch(tag)
								{
								//1
								case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
									key = reader.ReadInt32();
									break;
								//2
								case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
									value = reader.ReadInt32();
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							_tempPackIds.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				//5
				case (5 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Reads packed WeekIds until the chunk limit; several field-5 chunks
							// append in order.
							while(!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								_tempWeekIds.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					continue;
				}
				reader.SkipLastField();
			}

			Configs = _tempConfigs;
			TimeCycleIndexIds = _tempTimeCycleIndexIds;
			PackIds = _tempPackIds;
			WeekIds = _tempWeekIds.ToArray();
		}

		/// <summary>
		/// GetInstance
		/// </summary>
		public static CPackWeek Instance
		{
			get
			{
				// 在需要的时候自动加载配置,所以游戏开始时不需要一次性加载完全部的配置
				return sInstance ?? (sInstance = CreateInstance(AssetPath));
			}
		}

		/// <summary>
		/// 获取配置,与I(typeID)相同
		/// </summary>
		/// <param name="typeID"></param>
		public static CPackWeekCfg I(int typeID)
		{
			CPackWeekCfg cfg;
			// Returns null for an absent ID or for an entry stored without a value.
			if(!Instance.Configs.TryGetValue(typeID, out cfg))
			{
				return null;
			}
			return cfg;
		}
  
		/// <summary>
		/// 获取配置的数量
		/// </summary>
		public static int Count
		{
			get { return Instance.Configs.Count; }
		}

		/// <summary>
		/// 配置是否存在
		/// </summary>
		/// <param name="typeID"></param>
		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// 重新加载
		/// </summary>
		public static void Reload()
		{
			// Replaces the cached table; earlier references keep the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// @classname: CPackWeekCfg
	/// @comment: 周购买礼包
	/// @classindex: 1
	/// </summary>
	public sealed class CPackWeekCfg : ICfgProtoBase {
		/// <summary>周ID</summary> 
		public int ID { get; }
		/// <summary>时间轴ID</summary> 
		public int Time { get; }
		/// <summary>礼包编号</summary> 
		public IReadOnlyList<int> Pack { get; }
		/// <summary>礼包的信息</summary> 
		public IReadOnlyDictionary<int,CWeekPackInfo> PackInfos { get; }

		public CPackWeekCfg(CodedInputStream reader)
		{
			ID = default(int);
			Time = default(int);

			// Pack goes through a pooled list that is copied to an array at the end, while
			// PackInfos is a plain dictionary assigned as is.
			using var pooled1_5 = ListPool<int>.Get(out var arrayPack);
			var _tempPackInfos = new Dictionary<int,CWeekPackInfo>();
			uint tag;
			// Decodes fields 1, 3, 4 and 5; field 2 and any other tag are skipped.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						ID = reader.ReadInt32();
					}
					continue;
				//3
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						Time = reader.ReadInt32();
					}
					continue;
				//4
				case (4 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							while(!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								arrayPack.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					continue;
				//5
				case (5 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							int key = 0;
							// Each PackInfos entry has the key in field 1 and a CWeekPackInfo
							// value in field 2. A missing key or value gives 0 or null, and a
							// repeated key makes Add throw.
							CWeekPackInfo value = default(CWeekPackInfo);
							while ((tag = reader.ReadTag()) != 0)
							{
								switch(tag)
								{
								//1
								case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
									key = reader.ReadInt32();
									break;
								//2
								case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
									if(reader.ReadMessageStart())
									{
										value = new CWeekPackInfo(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							_tempPackInfos.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				}
				reader.SkipLastField();
			}
			Pack = arrayPack.ToArray();
			PackInfos = _tempPackInfos;
		}
	}
}
#pragma warning restore CS1591
