/*
 * Request to apply one skin to furniture or floor items. It sends the change type, the skin ID, a
 * list of 64-bit target IDs and an all flag. Its field numbers and list handling are the same as
 * ChangeFurnitureSkinAck, minus the error code.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 请求家具地板换肤
    /// </summary>
	[ResponseType("ChangeFurnitureSkinAck")]
    public sealed class ChangeFurnitureSkinReq: IRequest {
        /// <summary>
        /// 变换类型(ChangeFurnitureSkinType)
        /// </summary>
                public int changeType { get; set; }
        /// <summary>
        /// 皮肤ID
        /// </summary>
                public int skinID { get; set; }
        /// <summary>
        /// 家具或地板ID
        /// </summary>
                public System.Collections.Generic.List<long> IDs { get; private set; } = new System.Collections.Generic.List<long>();
        /// <summary>
        /// 是否全部换了
        /// </summary>
                public bool all { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(changeType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(changeType);
            }
            if(skinID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(skinID);
            }
            // The ID list is field 3, length-delimited (tag 26), and is emitted as a single block
            // of varints even when empty.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach(var item in IDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            // False is the default and is not written; Decode restores it to false before reading.
            if(all != false)
            {
                writer.WriteTag(32);
                writer.WriteBool(all);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            changeType = 0;
            skinID = 0;
            IDs.Clear();
            all = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    changeType = reader.ReadInt32();
                    break;
                case 16:
                    skinID = reader.ReadInt32();
                    break;
                case 26:
                {
                    // A false result from ReadMessageStart skips the block and leaves IDs as it
                    // was.
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    // Each value in the block is read with ReadInt64 until ReachedLimit, so a
                    // block holding three IDs yields three Add calls in input order.
                    while(!reader.ReachedLimit)
                    {
                        var itemCache = reader.ReadInt64();
                        IDs.Add(itemCache);
                    }
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 32:
                    all = reader.ReadBool();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            changeType = 0;
            skinID = 0;
            IDs.Clear();
            all = false;
        }
    }
}
