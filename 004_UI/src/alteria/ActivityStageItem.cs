/*
 * Carries a stage id, a 64-bit progress value and a map of ActivitySubItem values keyed by int,
 * with protobuf encode and decode. Each map pair travels as its own nested entry message under
 * field 5 (tag 42), with the key as field 1 and the value as field 2. The value is written through
 * ActivitySubItem.Encode and read back through ActivitySubItem.Decode.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ActivityStageItem : IMessage
	{
		public int stageID {get; set;}

		public long progress {get; set;}

		/// <summary>
		/// The setter is private, so the dictionary instance never changes; Decode and Reset empty
		/// it in place.
		/// </summary>
		public Dictionary<int, ActivitySubItem> finishSubItems {get; private set;} = new Dictionary<int, ActivitySubItem>();

		public void Encode(CodedOutputStream writer)
		{
			if (stageID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(stageID);
			}
			if (progress != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(progress);
			}
			foreach (var item in finishSubItems)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				// A zero key or a null value is left out of the entry, so on decode a missing key
				// comes back as 0 and a missing value as null.
				if (item.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != null)
				{
					writer.WriteTag(18);
					writer.WriteMessageStart();
					if (item.Value != null)
					{
						item.Value.Encode(writer);
					}
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			stageID = 0;
			progress = 0;
			finishSubItems.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					stageID = reader.ReadInt32();
					break;
				}
				case 16: {
					progress = reader.ReadInt64();
					break;
				}
				case 42: {
					// If the entry cannot be opened, nothing is added to the map for it.
					if (!reader.ReadMessageStart())
						break;
					int key = 0;
					ActivitySubItem val = null;
					uint ent_tag;
					while ((ent_tag = reader.ReadTag()) != 0)
					{
						switch (ent_tag)
						{
						case 8: {
							key = reader.ReadInt32();
							break;
						}
						case 18: {
							val = (new ActivitySubItem());
							if (reader.ReadMessageStart())
							{
								val.Decode(reader);
								reader.ReadMessageEnd();
							}
							break;
						}
						default: {
							reader.SkipLastField();
							break;
						}
						}
					}
					// Dictionary.Add throws when the same key arrives in two entries, which stops
					// decoding at that point.
					finishSubItems.Add(key, val);
					reader.ReadMessageEnd();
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
			stageID = 0;
			progress = 0;
			finishSubItems.Clear();
		}
	}
}
