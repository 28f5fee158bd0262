/*
 * Holds one CActvBuildupCfg row with five int values read from an embedded protobuf message. Tags
 * 8, 16, 24, 32 and 40 are fields 1 to 5 in varint form, and any other tag is skipped. A field
 * absent from the message stays 0, and a repeated field keeps the last value read.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CActvBuildupCfg : ICfgProtoBase
	{
		public int ID { get; }

		public int ContentID { get; }

		public int Stage { get; }

		public int TaskGroup { get; }

		public int Reward { get; }

        public CActvBuildupCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
			ID = default;
			ContentID = default;
			Stage = default;
			TaskGroup = default;
			Reward = default;
			uint _tag;
			while ((_tag = reader.ReadTag()) != 0)
            {
				switch (_tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						ContentID = reader.ReadInt32();
						break;
					case 24:
						Stage = reader.ReadInt32();
						break;
					case 32:
						TaskGroup = reader.ReadInt32();
						break;
					case 40:
						Reward = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
        }
	}
}
