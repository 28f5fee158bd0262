/*
 * Builds one read-only task row from a protobuf-encoded stream. The constructor zeroes all seven
 * integer fields, then reads tags until ReadTag returns 0. Each recognized field is assigned and
 * any other field is skipped.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
	/// <summary>大地图据点任务</summary>
	public sealed class CUnionPirateTaskCfg : ICfgProtoBase, global::GameCommon.Task.ITaskCfg
	{
		/// <summary>据点任务ID1000开始递增</summary>
		public int ID { get; }

		/// <summary>完成条件</summary>
		public int TaskType { get; }

		/// <summary>需要达到的数量</summary>
		public int Count { get; }

		/// <summary>参数一1c 对应monster.csv中的ID2其他 无</summary>
		public int Parameter1 { get; }

		/// <summary>参数二1c对应monster.csv中的levelID2其他无</summary>
		public int Parameter2 { get; }

		/// <summary>前置任务</summary>
		public int PreTrace { get; }

		/// <summary>奖励id,对应据点任务奖励</summary>
		public int Reward { get; }

		public CUnionPirateTaskCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			TaskType = 0;
			Count = 0;
			Parameter1 = 0;
			Parameter2 = 0;
			PreTrace = 0;
			Reward = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				// Each tag is the field number times 8 plus the wire type (0 for these varints),
				// so 8 is field 1 (ID) and 56 is field 7 (Reward). A field absent from the data
				// keeps 0, and a field that appears twice keeps its last value.
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						TaskType = reader.ReadInt32();
						break;
					case 24:
						Count = reader.ReadInt32();
						break;
					case 32:
						Parameter1 = reader.ReadInt32();
						break;
					case 40:
						Parameter2 = reader.ReadInt32();
						break;
					case 48:
						PreTrace = reader.ReadInt32();
						break;
					case 56:
						Reward = reader.ReadInt32();
						break;
				}
			}
		}
	}
}

#endregion Designer generated code
