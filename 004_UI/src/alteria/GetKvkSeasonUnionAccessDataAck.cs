/*
 * Reply carrying union access data for a Kvk season activity: ids, influence, a hasAccessed flag
 * and a list of KvkSeasonActivityUnionAccessData entries. Encode writes each non-default scalar as
 * a tagged varint and each list element as a nested message under tag 34. Decode clears every
 * field, then reads tags until ReadTag returns 0, dispatching on the tag and skipping unknown
 * ones. Reset restores the same defaults Decode starts from, so an instance can be reused between
 * messages.
 */
using System.Collections.Generic;
//csharp
namespace alteria
{
    public sealed class GetKvkSeasonUnionAccessDataAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public long activityID { get; set; }
        public long unionID { get; set; }
        public int influence { get; set; }
        /// <summary>
        /// The setter is private, and Decode and Reset clear the list in place, so a reference
        /// taken from this property stays valid across decodes.
        /// </summary>
        public List<KvkSeasonActivityUnionAccessData> hasAccessUnions { get; private set; } = new List<KvkSeasonActivityUnionAccessData>();
        public bool hasAccessed { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            if(unionID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(unionID);
            }
            if(influence != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(influence);
            }
            foreach (var v in hasAccessUnions)
            {
				// Tag 34 is field 4 with wire type 2; one tag and one nested block are written per
				// element, in list order.
				writer.WriteTag(34u);
                writer.WriteMessageStart();
				// A null element still produces an empty nested block, and Decode turns that into
				// a default-constructed instance, not null.
				if(v != null)
				{ 
				    v.Encode(writer);
				}
				writer.WriteMessageEnd();
            }
            if(hasAccessed != false)
            {
                writer.WriteTag(40u);
                writer.WriteBool(hasAccessed);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            activityID = 0L;
            unionID = 0L;
            influence = 0;
            hasAccessUnions.Clear();
            hasAccessed = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    errCode = reader.ReadInt32();
                    break;
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 16:
                    unionID = reader.ReadInt64();
                    break;
                    case 24:
                    influence = reader.ReadInt32();
                    break;
                    case 34:
                    {
						KvkSeasonActivityUnionAccessData val = null;
						{
						    val = new KvkSeasonActivityUnionAccessData();
                            // The new instance is added even when ReadMessageStart returns false,
                            // so the list gains one entry for every tag 34 read.
                            if (reader.ReadMessageStart())
						    {
                                val.Decode(reader);
                                reader.ReadMessageEnd(false);
						    }
						}
                        hasAccessUnions.Add(val);
                    }
                    break;
                    case 40:
                    hasAccessed = reader.ReadBool();
                    break;
                    default:
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            activityID = 0L;
            unionID = 0L;
            influence = 0;
            hasAccessUnions.Clear();
            hasAccessed = false;
        }
    }
}
