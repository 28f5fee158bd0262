/*
 * Notification carrying a config id, a count and a type as three optional protobuf varints. It
 * implements only IMessage, not IRequest or IResponse, and has no ResponseType. Zero values are
 * omitted when writing and restored as 0 when reading.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class UpdateActivityExtraCountNtf : IMessage
	{
		public int cfgId
		{
			get; set;
		}
		public int count
		{
			get; set;
		}
		public int type
		{
			get; set;
		}
		public void Encode(CodedOutputStream writer)
		{
			if (cfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(cfgId);
			}
			if (count != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(count);
			}
			if (type != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(type);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			cfgId = 0;
			count = 0;
			type = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
				case 8u:
					cfgId = reader.ReadInt32();
					break;
				case 16u:
					count = reader.ReadInt32();
					break;
				case 24u:
					type = reader.ReadInt32();
					break;
				default:
					// Unknown tags are skipped rather than rejected.
					reader.SkipLastField();
					break;
				}
			}
		}

		public void Reset()
		{
			cfgId = 0;
			count = 0;
			type = 0;
		}
	}
}
