/*
 * Reply to GetWorldTrendInfoReq with an error code, a map from int to WorldTrendStageItem, and an
 * all-finished flag. Map pairs are nested entry messages under field 1 (tag 10), with the key as
 * field 1 and the value as field 2. The error code sits at field 1004 with varint wire type (tag
 * 8032), which Decode catches in its default branch before skipping other unknown tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
	public sealed class GetWorldTrendInfoAck : IResponse, IMessage
	{
		public int errCode {get; set;}

		public bool isAllFinished {get; set;}

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			foreach(var item in infos)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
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
			// This field is written after the map entries, but Decode matches by tag, so field
			// order on the wire does not matter.
			if (isAllFinished != false)
			{
				writer.WriteTag(16);
				writer.WriteBool(isAllFinished);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			infos.Clear();
			isAllFinished = false;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
				case 10: {
					if (!reader.ReadMessageStart())
						break;
					int key = 0;
					WorldTrendStageItem val = null;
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
							val = (new WorldTrendStageItem());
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
					// A repeated key makes Dictionary.Add throw. An entry without field 2 stores a
					// null value under its key.
					infos.Add(key, val);
					reader.ReadMessageEnd();
					break;
				}
				case 16: {
					isAllFinished = reader.ReadBool();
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
			infos.Clear();
			isAllFinished = false;
		}

		public Dictionary<int, WorldTrendStageItem> infos {get; private set;} = new Dictionary<int, WorldTrendStageItem>();

	}
}
