/*
 * Serializes three map-side notification messages to and from the protobuf wire format through the
 * GARBEZO CodedOutputStream and CodedInputStream types. Each class runs the same cycle. Encode
 * writes only the fields that hold data, each behind its tag. Decode first empties every field,
 * then loops over tags until ReadTag returns 0, handling known tags and skipping unknown ones.
 * Reset restores the empty state Decode starts from. Nested MapNumericData and TroopExploreInfo
 * values use their own Encode and Decode between a message start call and a message end call.
 */
namespace alteria
{
    /// <summary>
    /// 地图数字 修改 通知
    /// </summary>
    public sealed class UpdateMapTroopNumericNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public System.Collections.Generic.List<global::alteria.MapNumericData> mapNumericDatas { get; private set; } = new System.Collections.Generic.List<global::alteria.MapNumericData>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each list entry becomes its own field 1 record: tag 0x0a is field 1 with the
            // length-delimited wire type (1 << 3 | 2). An empty list writes nothing at all.
            foreach (var item in this.mapNumericDatas)
            {
                writer.WriteTag(0x0a);
                writer.WriteMessageStart();
                // A null entry still gets a start and end pair with no body, so the receiver
                // decodes it as a fresh MapNumericData with default values, not as null.
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clearing first lets one instance be decoded again and again without keeping entries
            // from an earlier message.
            this.mapNumericDatas.Clear();

            var tag = 0u;
            // ReadTag returns 0 at the end of the input, which ends the loop. Each repeated 0x0a
            // tag appends one element, so the sender's order is kept.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x0a:
                        global::alteria.MapNumericData v1 = null;
                        v1 = new global::alteria.MapNumericData();
                        // The element is appended even when ReadMessageStart returns false; in
                        // that case it stays a default-constructed object.
                        if (reader.ReadMessageStart())
                        {
                            v1.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.mapNumericDatas.Add(v1);
                        break;
                    default:
                        // Unknown tags are skipped, so fields this class does not list do not stop
                        // decoding.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.mapNumericDatas.Clear();
        }
    }

    /// <summary>
    /// 地图部队数字 批量修改 通知 下推
    /// </summary>
    public sealed class BatchUpdateMapTroopNumericNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public System.Collections.Generic.List<long> troopIds { get; private set; } = new System.Collections.Generic.List<long>();

        public System.Collections.Generic.List<global::alteria.MapNumericData> mapNumericDatas { get; private set; } = new System.Collections.Generic.List<global::alteria.MapNumericData>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // troopIds are sent packed: one field 1 frame holds the int64 varints back to back
            // with no per-item tags. For example, [7, 9] gives tag 0x0a and then the bytes 07 and
            // 09 inside the frame. The frame is written even when the list is empty.
            writer.WriteTag(0x0a);
            writer.WriteMessageStart();
            foreach (var item in this.troopIds)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();

            foreach (var item in this.mapNumericDatas)
            {
                writer.WriteTag(0x12);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopIds.Clear();
            this.mapNumericDatas.Clear();

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x0a:
                        if (reader.ReadMessageStart())
                        {
                            // Reads varints until the frame's end is reached, so the element count
                            // comes from the frame length; no count is stored.
                            while (!reader.ReachedLimit)
                            {
                                var v1 = reader.ReadInt64();
                                this.troopIds.Add(v1);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 0x12:
                        global::alteria.MapNumericData v2 = null;
                        v2 = new global::alteria.MapNumericData();
                        if (reader.ReadMessageStart())
                        {
                            v2.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.mapNumericDatas.Add(v2);
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.troopIds.Clear();
            this.mapNumericDatas.Clear();
        }
    }

    /// <summary>
    /// 更新行军探查信息 通知
    /// </summary>
    public sealed class UpdateTroopExploreNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public global::alteria.TroopExploreInfo troopExploreInfo { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // When troopExploreInfo is null, field 1 is left out entirely, and a decoded copy is
            // null there too.
            if (this.troopExploreInfo != null)
            {
                writer.WriteTag(0x0a);
                writer.WriteMessageStart();
                if (this.troopExploreInfo != null)
                {
                    this.troopExploreInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.troopExploreInfo = null;

            var tag = 0u;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 0x0a:
                        // If field 1 appears more than once, each occurrence replaces the earlier
                        // instance, so the last one wins.
                        this.troopExploreInfo = new global::alteria.TroopExploreInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.troopExploreInfo.Decode(reader);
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
            this.troopExploreInfo = null;
        }
    }
}
