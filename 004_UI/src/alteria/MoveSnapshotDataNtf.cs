/*
 * Notification of the snapshot points a troop has passed, in order, plus the destination it
 * reached. Encode writes the troop ID as field 1, each list item as its own nested field 2 block,
 * and targetInfo as nested field 3. Decode clears the list and appends one MoveSnapshotData per
 * field 2 block in stream order. Reset and Decode leave the same empty state.
 */
using System.Collections.Generic;

namespace alteria
{
    //--------------------------
    //走过的一系列坐标点
    //
    //-----------------------------
    public sealed class MoveSnapshotDataNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long troopID { get; set; } //唯一ID
        public List<MoveSnapshotData> moveSnapshotDatas { get; private set; } = new List<MoveSnapshotData>(); // 走过的快照坐标点
        public TargetInfoData targetInfo { get; set; } //部队到达的目的地信息
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (troopID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(troopID);
            }
            // Items are written one block each rather than packed, so list order is wire order and
            // an empty list writes nothing.
            foreach (var item in moveSnapshotDatas)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null item still writes an empty block, which Decode turns into a new empty
                // MoveSnapshotData, so nulls come back as empty objects.
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (targetInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (targetInfo != null)
                {
                    targetInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            troopID = 0L;
            moveSnapshotDatas.Clear();
            targetInfo = null;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        troopID = reader.ReadInt64();
                        break;
                    case 18:
                        // A fresh object is appended even when ReadMessageStart returns false, so
                        // the list gains one element per field 2 tag.
                        var t0 = default(MoveSnapshotData);
                        t0 = new MoveSnapshotData();
                        if (reader.ReadMessageStart())
                        {
                            t0.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        moveSnapshotDatas.Add(t0);
                        break;
                    case 26:
                        // Created before ReadMessageStart, so a false result leaves an empty
                        // object rather than null.
                        targetInfo = new TargetInfoData();
                        if (reader.ReadMessageStart())
                        {
                            targetInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            troopID = default(long);
            moveSnapshotDatas.Clear();
            targetInfo = null;
        }
    }
}
