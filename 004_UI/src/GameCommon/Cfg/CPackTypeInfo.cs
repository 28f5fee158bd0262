/*
 * Decodes PackTypeInfo.bytes into Configs, which holds tab rows of CPackTypeInfoCfg keyed by int.
 * The table constructor reads the top-level fields and passes each embedded row to
 * CPackTypeInfoCfg on the same reader. Rows keep numbers, interned strings and a packed Content
 * list, and their Name and Desc are built on first read from a text key made from the row ID. The
 * table is cached in sInstance and built on first access through Instance, which I, Count and
 * ContainsKey use; Reload replaces it.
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
	/// @classname: CPackTypeInfo
	/// @comment: 礼包分页签配置
	/// @classindex: 1
	/// </summary>
	public sealed class CPackTypeInfo : ConfigBase<CPackTypeInfo,CPackTypeInfoCfg, int>, IConfig<CPackTypeInfoCfg, int>, ICfgBase, ICfgProtoBase {
		/// <summary>
		/// 获取Asset路径
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackTypeInfo.bytes";

		/// <summary>
		/// 获取文件名
		/// </summary>
		public const string FileName = "PackTypeInfo.bytes";

		/// <summary>
		/// Stays null until the first Instance or Reload call.
		/// </summary>
		private static CPackTypeInfo sInstance = null;
		/// <summary>配置组中的配置的数量</summary> 
		public int CfgCount { get; }
		/// <summary>配置组字典</summary> 
		public IReadOnlyDictionary<int,CPackTypeInfoCfg> Configs { get; }

		public CPackTypeInfo(CodedInputStream reader)
		{
			CfgCount = default(int);
			var _tempConfigs = new Dictionary<int,CPackTypeInfoCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						CfgCount = reader.ReadInt32();
						// Presizes only while the dictionary is empty. For example, CfgCount 12
						// read first gives capacity 12, and a later count leaves the rows already
						// read in place.
						if (CfgCount > 0 && _tempConfigs.Count == 0)
						{
							_tempConfigs = new Dictionary<int,CPackTypeInfoCfg>(CfgCount);
						}
					}
					continue;
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// A missing key field gives key 0 and a missing value gives null; both
							// are stored.
							int key = 0;
							CPackTypeInfoCfg value = default(CPackTypeInfoCfg);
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
										value = new CPackTypeInfoCfg(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// Add throws on a repeated key, which ends the load.
							_tempConfigs.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				}
				reader.SkipLastField();
			}

			Configs = _tempConfigs;
		}

		/// <summary>
		/// GetInstance
		/// </summary>
		public static CPackTypeInfo Instance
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
		public static CPackTypeInfoCfg I(int typeID)
		{
			CPackTypeInfoCfg cfg;
			// Returns null for an absent ID or for a stored null value.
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
			// Replaces the cached table; earlier references keep the old rows.
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// @classname: CPackTypeInfoCfg
	/// @comment: 礼包分页签配置
	/// @classindex: 1
	/// </summary>
	public sealed class CPackTypeInfoCfg : ICfgProtoBase {
		/// <summary>标签ID</summary> 
		public int ID { get; }
		/// <summary>商城类型(具体见商城那边对应单独的商城类型枚举)</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public int MallType { get; }
		/// <summary>标签icon</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public string Icon { get; }
		/// <summary>标签排序</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public int Sort { get; }
		/// <summary>触发的内容</summary> 
		public IReadOnlyList<int> Content { get; }
		/// <summary>物品包(用于购买规则的判定  比如  一定数量物品才能购买)</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public int RuleID { get; }
		/// <summary>货币类背景大图</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public string Fullbody { get; }
		/// <summary>Spine</summary> 
		/// <summary>ClientOnly:客户端专用字段</summary> 
		[ClientOnly]
		public string Spine { get; }

		public CPackTypeInfoCfg(CodedInputStream reader)
		{
			// The string properties start as "" so that a row without field 5, 10 or 11 exposes an
			// empty string, not null.
			Icon = "";
			Fullbody = "";
			Spine = "";

			ID = default(int);
			MallType = default(int);
			Icon = "";
			Sort = default(int);

			// Content values go into a pooled list and are copied to an array after the loop.
			using var pooled1_3 = ListPool<int>.Get(out var arrayContent);
			RuleID = default(int);
			Fullbody = "";
			Spine = "";
			uint tag;
			// The decoded fields are 1, 4, 5, 6, 7, 8, 10 and 11. For example, Fullbody is field
			// 10 length-delimited, giving tag (10 << 3) | 2 = 82. Tags for any other field number
			// fall through to SkipLastField.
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
				//4
				case (4 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						MallType = reader.ReadInt32();
					}
					continue;
				//5
				case (5 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						// Interning makes equal strings from many rows share one instance.
						Icon = string.Intern(reader.ReadString());
					}
					continue;
				//6
				case (6 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						Sort = reader.ReadInt32();
					}
					continue;
				//7
				case (7 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Reads packed ints until the chunk's limit; repeated field-7 chunks
							// append.
							while(!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								arrayContent.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					continue;
				//8
				case (8 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						RuleID = reader.ReadInt32();
					}
					continue;
				//10
				case (10 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						Fullbody = string.Intern(reader.ReadString());
					}
					continue;
				//11
				case (11 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						Spine = string.Intern(reader.ReadString());
					}
					continue;
				}
				reader.SkipLastField();
			}
			Content = arrayContent.ToArray();
		}

		/// <summary>
		/// Caches the resolved name; it stays null until Name is first read.
		/// </summary>
		private string mName;
		/// <summary>标签名称</summary> 
		public string Name
		{
			get
			{
				// Builds the key from ID (ID 3 gives TXT_PackTypeInfo_Name_3) and passes it to
				// CfgHelper.CheckAndConvertCfgTxtToEmpty. If that call returns null, the lookup
				// repeats on every read.
				if(mName == null)
				{
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PackTypeInfo_Name_{this.ID}"));
				}
				return mName;
			}
		}

		private string mDesc;
		/// <summary>标签描述的内容</summary> 
		public string Desc
		{
			get
			{
				// Follows the same lazy pattern as Name with the key TXT_PackTypeInfo_Desc_{ID}.
				// The result is computed once per row unless it comes back null.
				if(mDesc == null)
				{
					mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PackTypeInfo_Desc_{this.ID}"));
				}
				return mDesc;
			}
		}
	}
}
#pragma warning restore CS1591
