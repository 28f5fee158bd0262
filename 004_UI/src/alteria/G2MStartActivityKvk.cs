/*
 * Defines a request and its acknowledgement for starting an activity, each able to write itself to
 * and read itself from the protobuf wire format. The request carries ids, times, a KvkBattleState
 * status and a packed list of server ids. The ack carries an error code, the activity id, two
 * winner ids and an int-to-int map of server ranks. In both, Encode writes non-default fields with
 * their tags, Decode resets every member and then assigns by tag until ReadTag returns 0, and
 * Reset restores the same defaults.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Links this request type to G2MStartActivityKvkAck through the type name string that nameof
    /// passes to ResponseType.
    /// </summary>
    [ResponseType(nameof(G2MStartActivityKvkAck))]
    public sealed class G2MStartActivityKvkReq : IRequest
    {
        public long activityId { get; set; }
        public int activityCfgId { get; set; }
        public long startTime { get; set; }
        public long endTime { get; set; }
        public long serverId { get; set; }
        public long sceneId { get; set; }
        public KvkBattleState status { get; set; }
        public List<int> matchServerIds { get; private set; } = new List<int>();
        public int voteOpenHour { get; set; }
        
        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }

            if (activityCfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(activityCfgId);
            }

            if (startTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(startTime);
            }

            if (endTime != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(endTime);
            }

            if (serverId != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(serverId);
            }

            if (sceneId != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt64(sceneId);
            }

            // status is compared with 0, its default, so the enum member with value 0 never
            // reaches the wire, and Decode restores it through default.
            if (status != 0)
            {
                writer.WriteTag(56);
                writer.WriteEnum((int)status);
            }

            {
                // repeated field
                // is packed
                writer.WriteTag(66);
                // Tag 66 is field 8, length-delimited. The tag and block are written even when
                // matchServerIds is empty, and the ints inside are written without tags.
                writer.WriteMessageStart();
                int _repeated_item_index_of_list_____id = 0;
                for (int _repeated_end_index_of_list_____id = matchServerIds.Count; _repeated_item_index_of_list_____id < _repeated_end_index_of_list_____id; ++_repeated_item_index_of_list_____id)
                {
                    int item = matchServerIds[_repeated_item_index_of_list_____id];
                    writer.WriteInt32(item);
                }

                writer.WriteMessageEnd();
            }

            // voteOpenHour is field 9, tag 72. Decode matches tags in any order, so where it sits
            // in Encode does not matter to the reader.
            if (voteOpenHour != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt32(voteOpenHour);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0;
            activityCfgId = 0;
            startTime = 0;
            endTime = 0;
            serverId = 0;
            sceneId = 0;
            // default is the enum's 0 value, which is what an omitted status means on the wire.
            status = default;
            matchServerIds.Clear();
            voteOpenHour = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 16:
                        activityCfgId = reader.ReadInt32();
                        break;
                    case 24:
                        startTime = reader.ReadInt64();
                        break;
                    case 32:
                        endTime = reader.ReadInt64();
                        break;
                    case 40:
                        serverId = reader.ReadInt64();
                        break;
                    case 48:
                        sceneId = reader.ReadInt64();
                        break;
                    case 56:
                        // The int from ReadEnum is cast with no range check, so an unknown state
                        // number is stored as it is.
                        status = (KvkBattleState)reader.ReadEnum();
                        break;
                    case 66:
                        // repeated field
                        // maybe packed.
                        if (reader.ReadMessageStart())
                        {
                            // Reads until the block's limit is reached. A block holding 3, 7 and
                            // 12 appends three ids, and any later tag 66 block appends more to the
                            // same list.
                            while (!reader.ReachedLimit)
                            {
                                int _repeated_item_of_list____id = reader.ReadInt32();
                                matchServerIds.Add(_repeated_item_of_list____id);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    case 72:
                        voteOpenHour = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            activityId = 0;
            activityCfgId = 0;
            startTime = 0;
            endTime = 0;
            serverId = 0;
            sceneId = 0;
            status = default;
            matchServerIds.Clear();
            voteOpenHour = 0;
        }
    }


    /// <summary>
    /// Answer to G2MStartActivityKvkReq, holding an error code, the activity id, the winning player
    /// and union ids, and per-server ranks.
    /// </summary>
    public sealed class G2MStartActivityKvkAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public long winnerPlayerID { get; set; }
        public long winnerUnionID { get; set; }

        public Dictionary<int, int> serverRanks { get; private set; } = new Dictionary<int, int>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // 8032 is field 1004 with wire type 0 (1004 × 8). It is written first, ahead of
                // the low-numbered fields, and Decode matches it wherever it appears.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }

            if (winnerPlayerID != 0)
            {
                // winnerPlayerID is field 3 and winnerUnionID is field 4, which gives tags 24 and
                // 32.
                writer.WriteTag(24);
                writer.WriteInt64(winnerPlayerID);
            }

            if (winnerUnionID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(winnerUnionID);
            }

            // serverRanks is field 5. Each pair is a tag 42 block with the key as inner field 1
            // and the value as inner field 2, and zeros are omitted.
            foreach (var item in serverRanks)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                {
                    if (item.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32(item.Key);
                    }

                    if (item.Value != 0)
                    {
                        writer.WriteTag(16);
                        writer.WriteInt32(item.Value);
                    }
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            activityId = 0;
            winnerPlayerID = 0;
            winnerUnionID = 0;
            serverRanks.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 24:
                        winnerPlayerID = reader.ReadInt64();
                        break;
                    case 32:
                        winnerUnionID = reader.ReadInt64();
                        break;
                    case 42:
                        // repeated Dictionary field
                        if (reader.ReadMessageStart())
                        {
                            // Zeros set for each entry make an omitted key or rank decode as 0.
                            int itemKey = 0;
                            int itemValue = 0;
                            uint itemTag;
                            while ((itemTag = reader.ReadTag()) != 0)
                            {
                                switch (itemTag)
                                {
                                    case 8:
                                        itemKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        itemValue = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws on a duplicate key. An entry with neither field decodes
                            // as key 0 with value 0.
                            serverRanks.Add(itemKey, itemValue);
                            reader.ReadMessageEnd();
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
            errCode = 0;
            activityId = 0;
            winnerPlayerID = 0;
            winnerUnionID = 0;
            serverRanks.Clear();
        }
    }
}
