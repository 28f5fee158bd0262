/*
 * Holds one CActvCommunityCfg row read from an embedded protobuf message. ID and Reward come from
 * varint fields 1 and 4 (tags 8 and 32), and FaceBook and Discord from string fields 2 and 3 (tags
 * 18 and 26). Strings missing from the message stay empty rather than null.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CActvCommunityCfg : ICfgProtoBase
	{
		public int ID { get; }

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string FaceBook { get; } = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string Discord { get; } = "";

		public int Reward { get; }

        public CActvCommunityCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
			ID = default;
			FaceBook = "";
			Discord = "";
			Reward = default;
			uint _tag;
			while ((_tag = reader.ReadTag()) != 0)
            {
				switch (_tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 18:
						// Interning makes equal strings across rows share a single instance.
						FaceBook = string.Intern(reader.ReadString());
						break;
					case 26:
						Discord = string.Intern(reader.ReadString());
						break;
					case 32:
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
