/*
 * Sends a long-to-long dictionary as repeated nested entries under tag 10, each with its key at
 * tag 8 and its value at tag 16. Decode clears the old contents and then rebuilds the dictionary.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
	public sealed class UpdateDefendCityNumericNtf : IMessage
	{
		public Dictionary<long, long> extraAttrs { get; private set; } = new Dictionary<long, long>();

		public void Encode(CodedOutputStream writer)
		{
			foreach (var item in extraAttrs)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				// A zero key or value is left out of its entry. For example, {7: 0} is sent as
				// just the key, and decoding restores value 0 because __value starts at 0.
				if (item.Key != default)
				{
					writer.WriteTag(8);
					writer.WriteInt64(item.Key);
				}
				if (item.Value != default)
				{
					writer.WriteTag(16);
					writer.WriteInt64(item.Value);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			extraAttrs.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					if (reader.ReadMessageStart())
					{
						long __key = default;
						long __value = default;
						while ((tag = reader.ReadTag()) != 0)
						{
							switch (tag)
							{
								case 8:
								__key = reader.ReadInt64();
								continue;
								case 16:
								__value = reader.ReadInt64();
								continue;
								default:
								reader.SkipLastField();
								continue;
							}
						}
						// If a key is seen in two entries, Add throws ArgumentException.
						extraAttrs.Add(__key, __value);
						reader.ReadMessageEnd(false);
					}
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			extraAttrs.Clear();
		}
	}
}
