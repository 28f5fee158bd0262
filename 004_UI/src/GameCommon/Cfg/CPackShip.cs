/*
 * Decodes PackShip.bytes into Configs, which holds CPackShipCfg rows keyed by int, plus a flat IDs
 * list read from a packed field. The constructor reads the top-level fields and passes each
 * embedded row to the CPackShipCfg constructor on the same reader. A single table is cached in
 * sInstance and built on first use by Instance, which I, Count and ContainsKey all go through.
 * Reload rebuilds it.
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
	/// @classname: CPackShip
	/// @comment: 礼包商船表
	/// @classindex: 1
	/// </summary>
	public sealed class CPackShip : ConfigBase<CPackShip,CPackShipCfg, int>, IConfig<CPackShipCfg, int>, ICfgBase, ICfgProtoBase {
		/// <summary>
		/// 获取Asset路径
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackShip.bytes";

		/// <summary>
		/// 获取文件名
		/// </summary>
		public const string FileName = "PackShip.bytes";

		private static CPackShip sInstance = null;
		/// <summary>配置组中的配置的数量</summary> 
		public int CfgCount { get; }
		/// <summary>配置组字典</summary> 
		public IReadOnlyDictionary<int,CPackShipCfg> Configs { get; }
		/// <summary>N 个国家</summary> 
		public IReadOnlyList<int> IDs { get; }

		public CPackShip(CodedInputStream reader)
		{
			CfgCount = default(int);
			var _tempConfigs = new Dictionary<int,CPackShipCfg>();
			// IDs are gathered in a pooled list and copied into an array at the end, before the
			// using declaration disposes the pooled list.
			using var pooled1_0 = ListPool<int>.Get(out var _tempIDs);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						CfgCount = reader.ReadInt32();
						// Presizes only while no row has been added, so a late count keeps the
						// rows already read. A count of 0 keeps the default dictionary.
						if (CfgCount > 0 && _tempConfigs.Count == 0)
						{
							_tempConfigs = new Dictionary<int,CPackShipCfg>(CfgCount);
						}
					}
					continue;
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Key defaults to 0 and value to null when the entry lacks field 1 or
							// field 2, and the pair is stored anyway.
							int key = 0;
							CPackShipCfg value = default(CPackShipCfg);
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
										value = new CPackShipCfg(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// A duplicate key makes Add throw, which stops the load.
							_tempConfigs.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				//3
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Reads a packed int list until the length-delimited chunk is used up;
							// repeated chunks append.
							while(!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								_tempIDs.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					continue;
				}
				reader.SkipLastField();
			}

			Configs = _tempConfigs;
			IDs = _tempIDs.ToArray();
		}

		/// <summary>
		/// GetInstance
		/// </summary>
		public static CPackShip Instance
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
		public static CPackShipCfg I(int typeID)
		{
			CPackShipCfg cfg;
			// A null result means either the ID is absent or its entry had no value.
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
			// Builds a new table and replaces the cached one; references taken earlier keep the
			// old data.
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// @classname: CPackShipCfg
	/// @comment: 礼包商船表
	/// @classindex: 1
	/// </summary>
	public sealed class CPackShipCfg : ICfgProtoBase {
		/// <summary>商船ID即时间  周</summary> 
		public int ID { get; }
		/// <summary>  具体数据 掉落Id  周一至周七的礼包ID</summary> 
		public IReadOnlyList<int> Pack { get; }

		public CPackShipCfg(CodedInputStream reader)
		{
			ID = default(int);

			// Only fields 1 and 3 are decoded; field 2 and any other tag go to SkipLastField.
			using var pooled1_1 = ListPool<int>.Get(out var arrayPack);
			uint tag;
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
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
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
				}
				reader.SkipLastField();
			}
			// Copied to a fresh array so that Pack outlives the pooled list, which is disposed at
			// the end of the constructor.
			Pack = arrayPack.ToArray();
		}
	}
}
#pragma warning restore CS1591
