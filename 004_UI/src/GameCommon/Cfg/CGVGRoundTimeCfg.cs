/*
 * Decodes one round-time row: field 1 (tag 8 = 1<<3 | varint) goes into ID and field 2 (tag 16)
 * into BattleTime as a 64-bit value, and fields with other tags are skipped while absent ones stay
 * 0.
 */
using UnityEngine;

namespace GameCommon.Cfg
{
	public sealed class CGVGRoundTimeCfg : ICfgProtoBase
	{
		// 回合编号
		public int ID{ get; private set; }
		// 战斗时间
		public long BattleTime{ get; private set; }
		public CGVGRoundTimeCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			// default value.
			ID = default;
			BattleTime = default;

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
					case 16 /* Tag.BattleTime */:
						{
							BattleTime = reader.ReadInt64();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
