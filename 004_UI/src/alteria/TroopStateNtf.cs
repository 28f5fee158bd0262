/*
 * Sends one TroopState enum as a varint under tag 8.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	public sealed class TroopStateNtf : IMessage
	{
		public TroopState state { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			// Encode leaves out the enum's default value, while Decode and Reset start from
			// TroopState.Standby.
			if (state != default)
			{
				writer.WriteTag(8);
				writer.WriteEnum((int)state);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.state = TroopState.Standby;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					this.state = (TroopState)reader.ReadEnum();
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			state = TroopState.Standby;
		}
	}
}
