/*
 * Decodes PackStall.bytes into Configs, which holds CPackStallCfg rows keyed by int, together with
 * MaxID, MinID and a PackIds list stored in the file itself. MaxID and MinID are taken as read
 * rather than worked out from the rows, and they stay 0 when absent. The constructor hands each
 * embedded row to CPackStallCfg on the same reader. The table is cached in sInstance and built on
 * first access through Instance, which I, Count and ContainsKey use; Reload replaces it.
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
	/// @classname: CPackStall
	/// @comment: 礼包摊位
	/// @classindex: 1
	/// </summary>
	public sealed class CPackStall : ConfigBase<CPackStall,CPackStallCfg, int>, IConfig<CPackStallCfg, int>, ICfgBase, ICfgProtoBase {
		/// <summary>
		/// 获取Asset路径
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackStall.bytes";

		/// <summary>
		/// 获取文件名
		/// </summary>
		public const string FileName = "PackStall.bytes";

		private static CPackStall sInstance = null;
		/// <summary>配置组中的配置的数量</summary> 
		public int CfgCount { get; }
		/// <summary>配置组字典</summary> 
		public IReadOnlyDictionary<int,CPackStallCfg> Configs { get; }
		/// <summary>最大值</summary> 
		public int MaxID { get; }
		/// <summary>挂点对应物件ID</summary> 
		public IReadOnlyList<int> PackIds { get; }
		/// <summary>最小值</summary> 
		public int MinID { get; }

		public CPackStall(CodedInputStream reader)
		{
			CfgCount = default(int);
			var _tempConfigs = new Dictionary<int,CPackStallCfg>();
			MaxID = default(int);
			// PackIds collect in a pooled list and are copied to an array after the loop, before
			// the list is disposed at constructor exit.
			using var pooled1_2 = ListPool<int>.Get(out var _tempPackIds);
			MinID = default(int);
			uint tag;
			// Each tag is (field << 3) | wire type: MaxID is field 3 varint (24), PackIds is field
			// 4 packed (34), and MinID is field 5 varint (40). Unmatched tags drop to
			// SkipLastField.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						CfgCount = reader.ReadInt32();
						// Presizes only before any row is added; a CfgCount of 0 or below keeps
						// the default dictionary.
						if (CfgCount > 0 && _tempConfigs.Count == 0)
						{
							_tempConfigs = new Dictionary<int,CPackStallCfg>(CfgCount);
						}
					}
					continue;
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							int key = 0;
							CPackStallCfg value = default(CPackStallCfg);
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
										value = new CPackStallCfg(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// An entry lacking a key or a value stores 0 or null. A second row
							// with the same key makes Add throw.
							_tempConfigs.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				//3
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						MaxID = reader.ReadInt32();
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
								_tempPackIds.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					continue;
				//5
				case (5 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						MinID = reader.ReadInt32();
					}
					continue;
				}
				reader.SkipLastField();
			}

			Configs = _tempConfigs;
			PackIds = _tempPackIds.ToArray();
		}

		/// <summary>
		/// GetInstance
		/// </summary>
		public static CPackStall Instance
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
		public static CPackStallCfg I(int typeID)
		{
			CPackStallCfg cfg;
			// Returns null for an unknown ID, or for a key whose entry had no value.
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
			// Swaps in a new cached table; earlier references keep the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// @classname: CPackStallCfg
	/// @comment: 礼包摊位
	/// @classindex: 1
	/// </summary>
	public sealed class CPackStallCfg : ICfgProtoBase {
		/// <summary>摊位ID</summary> 
		public int ID { get; }
		/// <summary>礼包编号</summary> 
		public int Pack { get; }

		public CPackStallCfg(CodedInputStream reader)
		{
			ID = default(int);
			Pack = default(int);

			uint tag;
			// Both fields are plain varints (tags 8 and 16). Pack is a single int here, and any
			// absent field stays 0.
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
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						Pack = reader.ReadInt32();
					}
					continue;
				}
				reader.SkipLastField();
			}
		}
	}
}
#pragma warning restore CS1591
