/*
 * Decodes the PackRecommend.bytes protobuf table into two lookups: Configs holds CPackRecommendCfg
 * rows keyed by int, and TriggerType2IDs holds CListInt32InnerMessage values keyed by int. The
 * CPackRecommend constructor reads the top-level fields and hands each embedded row to the
 * CPackRecommendCfg constructor on the same reader, so both share one read position. One table is
 * cached in sInstance. Instance builds it through CreateInstance on first use, and I, Count and
 * ContainsKey all go through Instance, so whichever of them runs first triggers the load. Reload
 * swaps in a freshly built table.
 */
#pragma warning disable CS1591

using System;
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;

namespace GameCommon.Cfg
{
	/// <summary>
	/// @classname: CPackRecommend
	/// @comment: 礼包推荐表
	/// @classindex: 1
	/// </summary>
	public sealed class CPackRecommend : ConfigBase<CPackRecommend,CPackRecommendCfg, int>, IConfig<CPackRecommendCfg, int>, ICfgBase, ICfgProtoBase {
		/// <summary>
		/// 获取Asset路径
		/// </summary>
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackRecommend.bytes";

		/// <summary>
		/// 获取文件名
		/// </summary>
		public const string FileName = "PackRecommend.bytes";

		/// <summary>
		/// Holds the one cached table; it stays null until Instance or Reload fills it.
		/// </summary>
		private static CPackRecommend sInstance = null;
		/// <summary>配置组中的配置的数量</summary> 
		public int CfgCount { get; }
		/// <summary>配置组字典</summary> 
		public IReadOnlyDictionary<int,CPackRecommendCfg> Configs { get; }
		/// <summary>按触发类型保存的礼包推荐ID</summary> 
		public IReadOnlyDictionary<int,CListInt32InnerMessage> TriggerType2IDs { get; }

		public CPackRecommend(CodedInputStream reader)
		{
			CfgCount = default(int);
			var _tempConfigs = new Dictionary<int,CPackRecommendCfg>();
			var _tempTriggerType2IDs = new Dictionary<int,CListInt32InnerMessage>();
			uint tag;
			// Each protobuf tag is (field number << 3) | wire type, so field 1 as a varint is 8
			// and field 2 length-delimited is 18. A matched case continues to the next tag, while
			// any other tag falls through to SkipLastField below. The loop stops when ReadTag
			// returns 0.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				//1
				case (1 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						CfgCount = reader.ReadInt32();
						// Presizes the dictionary only while it is still empty, so a count that
						// arrives after some rows never discards them. For example, CfgCount 40
						// read first gives a dictionary with capacity 40, while a value of zero or
						// less keeps the default dictionary.
						if (CfgCount > 0 && _tempConfigs.Count == 0)
						{
							_tempConfigs = new Dictionary<int,CPackRecommendCfg>(CfgCount);
						}
					}
					continue;
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Each row arrives as a map entry with the key in field 1 and the
							// value in field 2. A missing key stays 0 and a missing value stays
							// null, and the pair is stored either way.
							int key = 0;
							CPackRecommendCfg value = default(CPackRecommendCfg);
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
										value = new CPackRecommendCfg(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// Dictionary.Add throws ArgumentException if the same key appears
							// twice, which aborts the whole load.
							_tempConfigs.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				//3
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							int key = 0;
							CListInt32InnerMessage value = default(CListInt32InnerMessage);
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
										value = new CListInt32InnerMessage(reader);
										reader.ReadMessageEnd(false);
									}
									break;
								default:
									reader.SkipLastField();
									break;
								}
							}
							// Uses the same entry layout as the rows above, and a repeated trigger
							// key throws here too.
							_tempTriggerType2IDs.Add(key, value); reader.ReadMessageEnd(false);
						}
					}
					continue;
				}
				// Reached only by tags that no case matched; the whole field is skipped so later
				// fields still line up.
				reader.SkipLastField();
			}

			Configs = _tempConfigs;
			TriggerType2IDs = _tempTriggerType2IDs;
		}

		/// <summary>
		/// GetInstance
		/// </summary>
		public static CPackRecommend Instance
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
		public static CPackRecommendCfg I(int typeID)
		{
			CPackRecommendCfg cfg;
			// Returns null for an unknown ID, and also for a known ID whose entry carried no value
			// field.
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
			// Replaces the cached table; any caller that kept the old Instance or its Configs
			// still sees the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}

	/// <summary>
	/// @classname: CPackRecommendCfg
	/// @comment: 礼包推荐表
	/// @classindex: 1
	/// </summary>
	public sealed class CPackRecommendCfg : ICfgProtoBase {
		/// <summary>礼包推荐ID</summary> 
		public int ID { get; }
		/// <summary>触发类型</summary> 
		public int Type { get; }
		/// <summary>排序</summary> 
		public int Sort { get; }
		/// <summary>英雄出手界面配置的英雄id</summary> 
		public int Hero { get; }
		/// <summary>礼包表1个礼包推荐ID对应多个其他礼包ID</summary> 
		public IReadOnlyList<int> Pack { get; }

		public CPackRecommendCfg(CodedInputStream reader)
		{
			ID = default(int);
			Type = default(int);
			Sort = default(int);
			Hero = default(int);

			// Pack values collect in a pooled list and are copied out by ToArray at the end. Pack
			// therefore never refers to the pooled list, which the using declaration disposes when
			// the constructor returns.
			using var pooled1 = ListPool<int>.Get(out var arrayPack);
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
				//2
				case (2 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						Type = reader.ReadInt32();
					}
					continue;
				//3
				case (3 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						Sort = reader.ReadInt32();
					}
					continue;
				//4
				case (4 << 3) | (int)WireFormat.WireType.WIRETYPE_VARINT:
					{
						Hero = reader.ReadInt32();
					}
					continue;
				//5
				case (5 << 3) | (int)WireFormat.WireType.WIRETYPE_LENGTH_DELIMITED:
					{
						if(reader.ReadMessageStart())
						{
							// Field 5 is packed: ints are read until the reader reaches the
							// chunk's limit. Several field-5 chunks append to the same list in
							// order.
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
			Pack = arrayPack.ToArray();
		}
	}
}
#pragma warning restore CS1591
