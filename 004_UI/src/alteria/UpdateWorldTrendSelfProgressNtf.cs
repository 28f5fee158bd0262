/*
 * Notification wrapping one WorldTrendSelfProgressItem as nested message field 1 (tag 10). A null
 * item is not written at all.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class UpdateWorldTrendSelfProgressNtf : IMessage
	{
		public WorldTrendSelfProgressItem updateItem {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (updateItem != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (updateItem != null)
				{
					updateItem.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			updateItem = null;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				default: {
					if (tag == 10)
					{
						// A fresh item is assigned even if the nested message cannot be opened, so
						// updateItem is non-null whenever tag 10 appears. If the tag repeats, only
						// the last item is kept.
						updateItem = (new WorldTrendSelfProgressItem());
						if (reader.ReadMessageStart())
						{
							updateItem.Decode(reader);
							reader.ReadMessageEnd();
						}
					}
					else 
					{
						reader.SkipLastField();
					}
					break;
				}
				}
			}
		}

		public void Reset()
		{
			updateItem = null;
		}
	}
}
