/*
 * Reply with an error code, a visited player id and a list of EndowItemData entries. The list is a
 * repeated nested message at field 2 (tag 18), and each element goes through EndowItemData.Encode
 * and EndowItemData.Decode. The player id is varint field 1, and the error code is field 1004,
 * read in Decode's default branch.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class VisitorGiftAck : IResponse, IMessage
	{
		public int errCode {get; set;}

		public long visitedPlayerID {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (visitedPlayerID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(visitedPlayerID);
			}
			foreach(var item in endowItemData)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				// A null element still produces an empty nested message, which decodes back as a
				// default EndowItemData rather than null.
				if (item != null)
				{
					item.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			visitedPlayerID = 0;
			endowItemData.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 8: {
					visitedPlayerID = reader.ReadInt64();
					break;
				}
				case 18: {
					EndowItemData val = null;
					val = (new EndowItemData());
					if (reader.ReadMessageStart())
					{
						val.Decode(reader);
						reader.ReadMessageEnd();
					}
					// The element is appended even when the nested message could not be opened, so
					// the list gets one element for each tag-18 field.
					endowItemData.Add(val);
					break;
				}
				default: {
					if (tag == 8032)
					{
						errCode = reader.ReadInt32();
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
			errCode = 0;
			visitedPlayerID = 0;
			endowItemData.Clear();
		}

		public List<EndowItemData> endowItemData {get; private set;} = new List<EndowItemData>();

	}
}
