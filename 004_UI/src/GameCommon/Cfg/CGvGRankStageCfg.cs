/*
 * Holds one rank-stage row decoded from protobuf fields 1 to 5 (tags 8 to 40, all varints),
 * skipping any other tag and leaving absent fields at 0. It also derives a localized name from the
 * ID.
 */
using UnityEngine;

namespace GameCommon.Cfg
{
	public sealed class CGvGRankStageCfg : ICfgProtoBase
	{
		// 故事ID
		public int ID{ get; private set; }
		// 小段位所属大段位
		public int RankGroup{ get; private set; }
		// 小段位顺序
		public int RankStage{ get; private set; }
		// 段位分-下限
		public int MinNeedStar{ get; private set; }
		// 段位分-上限
		public int MaxNeedStar{ get; private set; }
		public CGvGRankStageCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			// default value.
			ID = default;
			RankGroup = default;
			RankStage = default;
			MinNeedStar = default;
			MaxNeedStar = default;

			uint t;
			while ((t = reader.ReadTag()) != 0)
			{
				switch (t)
				{
					case 8 /* Tag.ID */:
						{
							ID = reader.ReadInt32();
							break;
						}
					case 16 /* Tag.RankGroup */:
						{
							RankGroup = reader.ReadInt32();
							break;
						}
					case 24 /* Tag.RankStage */:
						{
							RankStage = reader.ReadInt32();
							break;
						}
					case 32 /* Tag.MinNeedStar */:
						{
							MinNeedStar = reader.ReadInt32();
							break;
						}
					case 40 /* Tag.MaxNeedStar */:
						{
							MaxNeedStar = reader.ReadInt32();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		/// <summary>
		/// Caches the converted name. If the helper returns null, the lookup runs again on the next
		/// access.
		/// </summary>
		string mRankName = null;
		//Key:TXT_GvGRankStage_RankName_+ID(int)
		public string RankName
		{
			get
			{
				// For ID 3 the key is TXT_GvGRankStage_RankName_3. ID is set only in the
				// constructor, so the cached name always matches it.
				return mRankName = mRankName ?? CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_GvGRankStage_RankName_{ID}"));
			}
		}

		// 若段位最小要求存在则用其减1，否则为0
		public int LastMaxNeedStar => MinNeedStar != 0 ? MinNeedStar - 1 : 0;
	}
}
