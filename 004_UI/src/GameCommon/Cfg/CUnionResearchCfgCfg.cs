/*
 * Decodes one union research row from a protobuf stream into get-only properties, with two
 * localized strings resolved lazily from the row ID. The constructor zeroes every field and
 * borrows two pooled int lists for the packed ResearchParameter and Requirement fields. It reads
 * tags until ReadTag returns 0, then copies both lists into arrays before the pool handles are
 * disposed. ResearchName and ResearchDesc are not stored in the stream. Each builds a text key
 * from ID on first read and caches what CfgHelper.CheckAndConvertCfgTxtToEmpty returns.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
	/// <summary>联盟研究表单行定义</summary>
	public sealed class CUnionResearchCfgCfg : ICfgProtoBase
	{
		/// <summary>主键</summary>
		public int ID { get; }

		/// <summary>研究id</summary>
		public int ResearchID { get; }

		/// <summary>大类别</summary>
		public int Category { get; }

		/// <summary>
		/// Cache for ResearchName, where null means the text has not been resolved yet.
		/// </summary>
		private string mResearchName;
		/// <summary>研究展示名</summary>
		public string ResearchName
		{
			get
			{
				if (mResearchName == null)
				{
					// The key is built from ID, so ID 1205 gives
					// TXT_UnionResearchCfg_ResearchName_1205. The key is interned before the
					// helper converts it, and because ID is fixed after construction, the first
					// result is reused.
					mResearchName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_UnionResearchCfg_ResearchName_{0}", ID)));
				}
				return mResearchName;
			}
		}

		/// <summary>展示名key</summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DisplayKey { get; }

		private string mResearchDesc;
		/// <summary>研究信息</summary>
		public string ResearchDesc
		{
			get
			{
				if (mResearchDesc == null)
				{
					// Same pattern as ResearchName with the description key, so ID 1205 gives
					// TXT_UnionResearchCfg_ResearchDesc_1205.
					mResearchDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_UnionResearchCfg_ResearchDesc_{0}", ID)));
				}
				return mResearchDesc;
			}
		}

		/// <summary>研究等级</summary>
		public int Level { get; }

		/// <summary>研究效果</summary>
		public int ResearchEffect { get; }

		/// <summary>研究参数</summary>
		public global::System.Collections.Generic.IReadOnlyList<int> ResearchParameter { get; }

		/// <summary>拉满时,给联盟增加的钻石值</summary>
		public int BasicDiamondValue { get; }

		/// <summary>满足上一级的前提下，每消耗X金币积累1次研究经验</summary>
		public int PerGoldValue { get; }

		/// <summary>每次积累X经验</summary>
		public int PerExp { get; }

		/// <summary>本级满级经验</summary>
		public int MaxExp { get; }

		/// <summary>拉满时,给联盟增加的联盟经验</summary>
		public int BasicUnionAward { get; }

		/// <summary> MaxExp_c*(UpgradeTime_s/UpgradeTimeBase) 计算结果为秒数</summary>
		public long UpgradeTime { get; }

		/// <summary>默认坐标X</summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Row { get; }

		/// <summary>默认坐标Y</summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Colum { get; }

		/// <summary>依赖研究 结构同Key_Value
		/// 以英文逗号分组, 英文分号分割，K为研究ID,V为研究等级</summary>
		public global::System.Collections.Generic.IReadOnlyList<int> Requirement { get; }

		/// <summary>CEconomyUnionResearchLevel表服用</summary>
		public int ResearchScore { get; }

		public CUnionResearchCfgCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			DisplayKey = "";
			ID = 0;
			ResearchID = 0;
			Category = 0;
			DisplayKey = "";
			Level = 0;
			ResearchEffect = 0;
			// Pooled buffer for the packed ResearchParameter values, valid only until the
			// constructor returns.
			using var unused0_ = global::GameCommon.Pool.ListPool<int>.Get(out var __researchParameter);
			BasicDiamondValue = 0;
			PerGoldValue = 0;
			PerExp = 0;
			MaxExp = 0;
			BasicUnionAward = 0;
			UpgradeTime = 0L;
			Row = 0;
			Colum = 0;
			using var unused10_ = global::GameCommon.Pool.ListPool<int>.Get(out var __requirement);
			ResearchScore = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				// Field numbers 2 and 3 have no case and fall through to SkipLastField. Tags of
				// 128 and above are still matched as decoded numbers, for example 136 = 17·8 + 0
				// for Colum.
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
					case 8:
						ID = reader.ReadInt32();
						break;
					case 32:
						ResearchID = reader.ReadInt32();
						break;
					case 40:
						Category = reader.ReadInt32();
						break;
					// Tag 50 is field 6 as a length-delimited string. Interning lets equal display
					// keys in different rows share one string instance.
					case 50:
						DisplayKey = string.Intern(reader.ReadString());
						break;
					case 56:
						Level = reader.ReadInt32();
						break;
					case 64:
						ResearchEffect = reader.ReadInt32();
						break;
					// Tag 74 is the packed ResearchParameter list (field 9). Every value in the
					// block is appended in stream order.
					case 74:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								int value__ = reader.ReadInt32();
								__researchParameter.Add(value__);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					case 80:
						BasicDiamondValue = reader.ReadInt32();
						break;
					case 88:
						PerGoldValue = reader.ReadInt32();
						break;
					case 96:
						PerExp = reader.ReadInt32();
						break;
					case 104:
						MaxExp = reader.ReadInt32();
						break;
					case 112:
						BasicUnionAward = reader.ReadInt32();
						break;
					// Field 15 is a 64-bit varint, read with ReadInt64 so that values beyond the
					// int range are kept.
					case 120:
						UpgradeTime = reader.ReadInt64();
						break;
					case 128:
						Row = reader.ReadInt32();
						break;
					case 136:
						Colum = reader.ReadInt32();
						break;
					// Tag 146 is field 18, Requirement, packed the same way. Values are kept as a
					// flat list in stream order, and nothing here checks that they pair up.
					case 146:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								int value__ = reader.ReadInt32();
								__requirement.Add(value__);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					case 152:
						ResearchScore = reader.ReadInt32();
						break;
				}
			}

			// Copied out because the pooled lists are only valid until the using declarations
			// dispose them at the end of the constructor.
			ResearchParameter = __researchParameter.ToArray();
			Requirement = __requirement.ToArray();
		}
	}
}

#endregion Designer generated code
