/*
 * Request carrying a name string plus a config id and a reward id, tied by its ResponseType
 * attribute to GiveBeVisitedExtraRewardAck. The name goes out as length-delimited field 1 (tag 10)
 * and the ids as varint fields 2 and 3. An empty name and zero ids are not written, and they
 * decode back as empty and 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("GiveBeVisitedExtraRewardAck")]
	public sealed class GiveBeVisitedExtraRewardReq : IRequest, IMessage
	{
		public string name {get; set;} = "";

		public int cfgId {get; set;}

		public int rewardId {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(name))
			{
				writer.WriteTag(10);
				writer.WriteString(name);
			}
			if (cfgId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(cfgId);
			}
			if (rewardId != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(rewardId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			name = "";
			cfgId = 0;
			rewardId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 10: {
					name = reader.ReadString();
					break;
				}
				case 16: {
					cfgId = reader.ReadInt32();
					break;
				}
				case 24: {
					rewardId = reader.ReadInt32();
					break;
				}
				default: {
					reader.SkipLastField();
					break;
				}
				}
			}
		}

		public void Reset()
		{
			name = "";
			cfgId = 0;
			rewardId = 0;
		}
	}
}
