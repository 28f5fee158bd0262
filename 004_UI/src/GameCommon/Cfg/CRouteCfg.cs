/*
 * Decodes one route entry from a length-delimited protobuf message into immutable properties, plus
 * three text properties resolved on first read. The constructor first sets every property to its
 * empty value, so any field absent from the data reads as 0, false, an empty string or an empty
 * collection. Each matched tag is the field number shifted left three bits plus the wire type.
 * Fields 2, 3, 10 and 21, and any number not listed, fall to the default branch and are skipped.
 * Repeated ints collect into pooled lists that are copied to arrays at the end, and the Soldiers
 * map fills a plain dictionary.
 */
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CRouteCfg : ICfgProtoBase
	{
		public System.Int32 ID { get; }
		public System.String Icon { get; } = ""; // 普通关icon
		public System.Int32 Time { get; } // #大轮次剩余时间（秒)
		public System.Int32 MapGroup { get; } // Route_Map表中的ID，大关中地图的组ID
		public System.Int32 LevelsGroup { get; } // Route_Levels表中的ID，大关中关卡组ID
		public System.Int32 Rank { get; } // 用于剧情索引表 排序
		public System.Int32 Type { get; } // 类型 0为普通 1是特殊
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute()]
		public System.Boolean IsOn2 { get; } // 是否第二个活动
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute()]
		public IReadOnlyList<System.Int32> Strong { get; } // #助攻
		public System.Int32 SoldierType { get; } // #士兵类型
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute()]
		public System.Int32 Sort { get; } // 优先级
		public System.Boolean IsActvSpecial { get; } // 是否是 特殊大关的 充值活动
		public System.Int32 PackLevel { get; } // 主包等级
		public IReadOnlyList<System.Int32> RechargeAmount { get; } // 充值金额列表
		public IReadOnlyList<System.Int32> PackGroup { get; } // #礼包组
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute()]
		public System.String PackBtnImg { get; } = ""; // 大关卡按钮图片
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute()]
		public System.String PackPopSpine { get; } = ""; // 礼包弹窗Spine
		public IReadOnlyDictionary<System.Int32, System.Int32> Soldiers { get; } // #士兵数量
		
		public CRouteCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = default;
			this.Icon = "";
			this.Time = default;
			this.MapGroup = default;
			this.LevelsGroup = default;
			this.Rank = default;
			this.Type = default;
			this.IsOn2 = default;
			// Strong, RechargeAmount and PackGroup are gathered in lists borrowed from ListPool.
			// The local named Strong hides the property until the assignment at the end of the
			// constructor.
			using var __Pool_Strong = ListPool<System.Int32>.Get(out var Strong);
			this.SoldierType = default;
			this.Sort = default;
			this.IsActvSpecial = default;
			this.PackLevel = default;
			using var __Pool_RechargeAmount = ListPool<System.Int32>.Get(out var RechargeAmount);
			using var __Pool_PackGroup = ListPool<System.Int32>.Get(out var tmp_PackGroup);
			this.PackBtnImg = "";
			this.PackPopSpine = "";
			Dictionary<System.Int32, System.Int32> tmp_Soldiers = new Dictionary<System.Int32, System.Int32>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;

					case 8:
					{
						this.ID = reader.ReadInt32();
					}
					break;

					case 34:
					{
						// Interning makes identical icon names across route entries share one
						// string instance.
						this.Icon = string.Intern(reader.ReadString());
					}
					break;

					case 40:
					{
						this.Time = reader.ReadInt32();
					}
					break;

					case 48:
					{
						this.MapGroup = reader.ReadInt32();
					}
					break;

					case 56:
					{
						this.LevelsGroup = reader.ReadInt32();
					}
					break;

					case 64:
					{
						this.Rank = reader.ReadInt32();
					}
					break;

					case 72:
					{
						this.Type = reader.ReadInt32();
					}
					break;

					// Tag 88 is field 11 as a varint (11 << 3 | 0). ReadBool treats any nonzero
					// varint as true.
					case 88:
					{
						this.IsOn2 = reader.ReadBool();
					}
					break;

					// Tag 98 is field 12, length-delimited (12 << 3 | 2): a packed block of int32
					// varints read until its limit.
					case 98:
					{
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item = reader.ReadInt32();
								Strong.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					break;

					case 104:
					{
						this.SoldierType = reader.ReadInt32();
					}
					break;

					case 112:
					{
						this.Sort = reader.ReadInt32();
					}
					break;

					case 120:
					{
						this.IsActvSpecial = reader.ReadBool();
					}
					break;

					// Field numbers from 16 upward take a two-byte varint tag. ReadTag returns the
					// decoded value, so 128 (16 << 3 | 0) is matched directly.
					case 128:
					{
						this.PackLevel = reader.ReadInt32();
					}
					break;

					case 138:
					{
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item = reader.ReadInt32();
								RechargeAmount.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					break;

					case 146:
					{
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item = reader.ReadInt32();
								tmp_PackGroup.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					break;

					case 154:
					{
						this.PackBtnImg = string.Intern(reader.ReadString());
					}
					break;

					case 162:
					{
						this.PackPopSpine = string.Intern(reader.ReadString());
					}
					break;

					// Tag 178 is field 22 (22 << 3 | 2). Each occurrence is one Soldiers entry,
					// with the key on tag 8 and the value on tag 16, both varints.
					case 178:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							System.Int32 value = default;
							uint tagMap;
							while ((tagMap = reader.ReadTag()) != 0)
							{
								switch (tagMap)
								{
									default:
									reader.SkipLastField();
									break;

									case 8: key = reader.ReadInt32(); break;
									case 16: value = reader.ReadInt32(); break;
								}
							}
							// A repeated key in Soldiers makes Dictionary.Add throw. A missing key
							// or value defaults to 0.
							tmp_Soldiers.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				}
			}

			// These arrays are copied before the pooled lists are released at the end of the
			// constructor, so the properties stay valid afterwards.
			this.Strong = Strong.ToArray();
			this.RechargeAmount = RechargeAmount.ToArray();
			this.PackGroup = tmp_PackGroup.ToArray();
			this.Soldiers = tmp_Soldiers;
		}
		
		
		private string mName; // 名称
		/// <summary>
		/// Builds a key from ID (ID 7 gives TXT_Route_Name_7), passes it through
		/// CfgHelper.CheckAndConvertCfgTxtToEmpty and caches the result in mName. A null result is
		/// not cached, so the next read computes it again.
		/// </summary>
		public string Name
		{
			get => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_Route_Name_{0}", this.ID))));
		}
		/// <summary>
		/// Uses the same scheme as Name, with the Tips key prefix.
		/// </summary>
		private string mTips; // 挑战说明
		public string Tips
		{
			get => mTips ?? (mTips = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_Route_Tips_{0}", this.ID))));
		}
		/// <summary>
		/// Uses the same scheme, with the PackPopName key prefix; nothing is computed until the
		/// first read.
		/// </summary>
		private string mPackPopName; // 礼包弹窗名称
		public string PackPopName
		{
			get => mPackPopName ?? (mPackPopName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_Route_PackPopName_{0}", this.ID))));
		}
	}
}
