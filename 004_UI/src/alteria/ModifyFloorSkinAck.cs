/*
 * Reply to a floor modification, returning an error code, the updated floor as a nested
 * FloorSkinData message and a list of removed integer IDs. The nested message is field 1 (tag 10)
 * and is serialised by FloorSkinData's own Encode and Decode between start and end calls on the
 * stream. The removed IDs are field 2 (tag 18).
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ModifyFloorSkinAck: IResponse {
        /// <summary>
        /// 错误码
        /// </summary>
                public int errCode { get; set; }
        /// <summary>
        /// 更新的地板
        /// </summary>
                public FloorSkinData floorSkinData { get; set; }
        /// <summary>
        /// 删除的地板
        /// </summary>
                public System.Collections.Generic.List<int> removeIDs { get; private set; } = new System.Collections.Generic.List<int>();

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(floorSkinData != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(floorSkinData != null)
                {
                    floorSkinData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Written even when removeIDs is empty, producing tag 18 with an empty block.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach(var item in removeIDs)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            floorSkinData = null;
            removeIDs.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 10:
                {
                    // Allocated before ReadMessageStart is checked, so a false result leaves an
                    // empty FloorSkinData rather than null.
                    floorSkinData = new FloorSkinData();
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    floorSkinData.Decode(reader);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 18:
                {
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    // Appends each varint until the block limit, keeping input order.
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
            errCode = 0;
            floorSkinData = null;
            removeIDs.Clear();
        }
    }
}
