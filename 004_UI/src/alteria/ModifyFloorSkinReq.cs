/*
 * Request to add or change floor. It sends cfgID, x, y, width and height as fields 1 to 5 and
 * removeIDs as field 6. Each integer is skipped when zero, so for example x = 0 is sent by
 * omission and decodes back to 0. ModifyFloorSkinAck is named as the reply.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 修改或添加地板
    /// </summary>
	[ResponseType("ModifyFloorSkinAck")]
    public sealed class ModifyFloorSkinReq: IRequest {
                /// <summary>
                /// All five integers use varint wire type, so each tag is the field number × 8; for
                /// example, height is 5 × 8 = 40.
                /// </summary>
                public int cfgID { get; set; }
                public int x { get; set; }
                public int y { get; set; }
                public int width { get; set; }
                public int height { get; set; }
                /// <summary>
                /// Field 6 in length-delimited form: 6 × 8 + 2 = 50.
                /// </summary>
                public System.Collections.Generic.List<int> removeIDs { get; private set; } = new System.Collections.Generic.List<int>();

        public void Encode(CodedOutputStream writer)
        {
            if(cfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(cfgID);
            }
            if(x != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(x);
            }
            if(y != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(y);
            }
            if(width != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(width);
            }
            if(height != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(height);
            }
            // The block is written even when there are no IDs to remove.
            writer.WriteTag(50);
            writer.WriteMessageStart();
            foreach(var item in removeIDs)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(CodedInputStream reader)
        {
            // Every field, including the list, resets before reading, so decoding again into the
            // same instance does not keep old IDs.
            cfgID = 0;
            x = 0;
            y = 0;
            width = 0;
            height = 0;
            removeIDs.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    cfgID = reader.ReadInt32();
                    break;
                case 16:
                    x = reader.ReadInt32();
                    break;
                case 24:
                    y = reader.ReadInt32();
                    break;
                case 32:
                    width = reader.ReadInt32();
                    break;
                case 40:
                    height = reader.ReadInt32();
                    break;
                // A false ReadMessageStart leaves removeIDs untouched; otherwise varints are
                // appended until the limit.
                case 50:
                {
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    while(!reader.ReachedLimit)
                    {
                        var itemCache = reader.ReadInt32();
                        removeIDs.Add(itemCache);
                    }
                    reader.ReadMessageEnd(false);
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            cfgID = 0;
            x = 0;
            y = 0;
            width = 0;
            height = 0;
            removeIDs.Clear();
        }
    }
}
