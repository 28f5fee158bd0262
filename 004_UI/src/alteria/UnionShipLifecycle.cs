/*
 * Defines the wire messages for a union ship's lifecycle: reading its state, creating, recalling,
 * removing, repairing and upgrading it, plus three classes that implement only IMessage and carry
 * ship updates. Each class keeps plain properties and implements Encode, Decode and Reset against
 * the library's coded streams, using protobuf-style tags where tag = field number × 8 + wire type,
 * and scalar fields at their default value are left out of the stream. Every request class carries
 * a ResponseType attribute naming its reply class, and every reply class keeps errCode at field
 * 1004. Decode first clears every field, so a reused instance holds only what the current stream
 * sends, and Reset restores the same defaults without reading. Dictionaries travel as repeated
 * nested entry messages whose key is field 1 and whose value is field 2.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace alteria
{
    /// <summary>
    /// Reply holding a ship's full state. errCode sits at field 1004 (tag 8032 = 1004 × 8 + wire
    /// type 0), while the payload uses fields 1 to 5, so the two ranges never share a tag.
    /// </summary>
    public sealed class PullUnionShipInfosAck : IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// A zero errCode is never written, so a reader sees 0 both when the field was sent as 0
        /// and when it was not sent at all.
        /// </summary>
        public int errCode { get; set; }

        public UnionShipItemData shipData { get; set; }

        /// <summary>
        /// Encoded as repeated entries under field 2 (tag 18). The setter is private, so callers
        /// fill the existing dictionary instead of replacing it, and Decode and Reset clear it in
        /// place.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

        /// <summary>
        /// Encoded as repeated entries under field 3 (tag 26). The value in each entry is a nested
        /// message, and null values are allowed.
        /// </summary>
        public Dictionary<int, SoldierRecruitInfo> recruitInfos { get; private set; } = new Dictionary<int, SoldierRecruitInfo>();

        /// <summary>
        /// Encoded as repeated entries under field 4 (tag 34), with both key and value as 64-bit
        /// varints.
        /// </summary>
        public Dictionary<long, long> shipAttrs { get; private set; } = new Dictionary<long, long>();

        public long combatPower { get; set; }

        /// <summary>
        /// Writes errCode first and then fields 1 to 5 in order. A null nested object, an empty
        /// dictionary and a zero scalar all produce no bytes, so a default instance encodes to an
        /// empty stream.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // Tag 8032 is field 1004 with wire type 0 (varint), since 1004 × 8 + 0 = 8032.
            if (this.errCode != 0)
            {
                writer.WriteTag(8032U);
                writer.WriteInt32(this.errCode);
            }
            if (this.shipData != null)
            {
                // Tag 10 is field 1 with wire type 2 (length-delimited). The nested ship data is
                // written between WriteMessageStart and WriteMessageEnd, and Decode relies on
                // those brackets to know where the nested part ends.
                writer.WriteTag(10U);
                writer.WriteMessageStart();
                if (this.shipData != null)
                {
                    this.shipData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Each pair becomes one nested entry under tag 18, holding the key as field 1 (tag 8)
            // and the value as field 2 (tag 16), each left out when zero. For example, {5: 0}
            // writes an entry containing only tag 8 with 5; Decode fills the missing value with 0,
            // so it comes back as {5: 0}.
            foreach (KeyValuePair<int, int> keyValuePair in this.soldiers)
            {
                writer.WriteTag(18U);
                writer.WriteMessageStart();
                if (keyValuePair.Key != 0)
                {
                    writer.WriteTag(8U);
                    writer.WriteInt32(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0)
                {
                    writer.WriteTag(16U);
                    writer.WriteInt32(keyValuePair.Value);
                }
                writer.WriteMessageEnd();
            }
            // Entries go under tag 26. The value is a nested message at tag 18 inside the entry
            // and is left out when null; Decode then keeps its starting null, so a null value
            // survives the round trip.
            foreach (KeyValuePair<int, SoldierRecruitInfo> keyValuePair2 in this.recruitInfos)
            {
                writer.WriteTag(26U);
                writer.WriteMessageStart();
                if (keyValuePair2.Key != 0)
                {
                    writer.WriteTag(8U);
                    writer.WriteInt32(keyValuePair2.Key);
                }
                if (keyValuePair2.Value != null)
                {
                    writer.WriteTag(18U);
                    writer.WriteMessageStart();
                    if (keyValuePair2.Value != null)
                    {
                        keyValuePair2.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            // Uses the same entry layout as soldiers, but with 64-bit keys and values, under tag
            // 34 (field 4).
            foreach (KeyValuePair<long, long> keyValuePair3 in this.shipAttrs)
            {
                writer.WriteTag(34U);
                writer.WriteMessageStart();
                if (keyValuePair3.Key != 0L)
                {
                    writer.WriteTag(8U);
                    writer.WriteInt64(keyValuePair3.Key);
                }
                if (keyValuePair3.Value != 0L)
                {
                    writer.WriteTag(16U);
                    writer.WriteInt64(keyValuePair3.Value);
                }
                writer.WriteMessageEnd();
            }
            // Tag 40 is field 5 with wire type 0.
            if (this.combatPower != 0L)
            {
                writer.WriteTag(40U);
                writer.WriteInt64(this.combatPower);
            }
        }

        /// <summary>
        /// Resets every field, then reads tags until ReadTag returns 0. Fields missing from the
        /// stream keep those defaults, and a scalar or nested field that appears twice keeps the
        /// last value read.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.shipData = null;
            this.soldiers.Clear();
            this.recruitInfos.Clear();
            this.shipAttrs.Clear();
            this.combatPower = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                // A matched case uses continue to go straight to the next tag. A tag that matches
                // no case drops out of the switch to SkipLastField, so unknown fields are passed
                // over instead of stopping the decode.
                switch (num)
                {
                    case 8032U:
                        this.errCode = reader.ReadInt32();
                        continue;
                    case 10U:
                        // The new object is assigned before the nested read. Even when
                        // ReadMessageStart returns false, shipData is then an empty instance, not
                        // null.
                        this.shipData = new UnionShipItemData();
                        if (reader.ReadMessageStart())
                        {
                            this.shipData.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 18U:
                        // When ReadMessageStart returns false, no entry is added for this tag.
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0, so an entry that lacks either field, as
                            // Encode produces for zeros, still decodes to 0 for it.
                            int num2 = 0;
                            int value = 0;
                            uint num3;
                            // Reads the entry's own fields until ReadTag returns 0, which ends
                            // this entry. Tags other than 8 and 16 inside the entry are skipped.
                            while ((num3 = reader.ReadTag()) != 0U)
                            {
                                if (num3 != 8U)
                                {
                                    if (num3 != 16U)
                                    {
                                        reader.SkipLastField();
                                    }
                                    else
                                    {
                                        value = reader.ReadInt32();
                                    }
                                }
                                else
                                {
                                    num2 = reader.ReadInt32();
                                }
                            }
                            // Dictionary.Add throws ArgumentException when the stream carries the
                            // same key twice, which ends the decode with the exception. Because
                            // the map was cleared first, only keys from this stream are present.
                            this.soldiers.Add(num2, value);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 26U:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            // Starts null, so an entry without tag 18 maps its key to null. This
                            // matches what Encode writes for a null value.
                            SoldierRecruitInfo value2 = null;
                            uint num4;
                            while ((num4 = reader.ReadTag()) != 0U)
                            {
                                if (num4 != 8U)
                                {
                                    if (num4 != 18U)
                                    {
                                        reader.SkipLastField();
                                    }
                                    else
                                    {
                                        // Created before ReadMessageStart, so a false result
                                        // leaves an empty SoldierRecruitInfo instead of null for
                                        // this key.
                                        value2 = new SoldierRecruitInfo();
                                        if (reader.ReadMessageStart())
                                        {
                                            value2.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }
                                }
                                else
                                {
                                    key = reader.ReadInt32();
                                }
                            }
                            // A repeated key throws here, just as it does for soldiers.
                            this.recruitInfos.Add(key, value2);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 34U:
                        if (reader.ReadMessageStart())
                        {
                            // Both start at 0, so Encode's omitted zero keys or values decode back
                            // to 0.
                            long num5 = 0L;
                            long value3 = 0L;
                            uint num6;
                            while ((num6 = reader.ReadTag()) != 0U)
                            {
                                if (num6 != 8U)
                                {
                                    if (num6 != 16U)
                                    {
                                        reader.SkipLastField();
                                    }
                                    else
                                    {
                                        value3 = reader.ReadInt64();
                                    }
                                }
                                else
                                {
                                    num5 = reader.ReadInt64();
                                }
                            }
                            // A repeated attribute key makes Add throw ArgumentException.
                            this.shipAttrs.Add(num5, value3);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    // Tag 40 is field 5, read as a 64-bit varint.
                    case 40U:
                        this.combatPower = reader.ReadInt64();
                        continue;
                }
                // Reached only by tags that matched no case, because every case ends in continue.
                reader.SkipLastField();
            }
        }

        /// <summary>
        /// Sets the same defaults that Decode starts from, without reading anything. The
        /// dictionaries are cleared, not replaced, because their setters are private.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.shipData = null;
            this.soldiers.Clear();
            this.recruitInfos.Clear();
            this.shipAttrs.Clear();
            this.combatPower = 0L;
        }
    }

    /// <summary>
    /// Carries one nested MapNumericData at field 1 (tag 10) and nothing else.
    /// </summary>
    public sealed class UpdateUnionShipTroopNumericNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public MapNumericData troopNumericData { get; set; }

        /// <summary>
        /// Writes no bytes when troopNumericData is null, so a reader cannot tell a null payload
        /// from an empty message.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.troopNumericData != null)
            {
                writer.WriteTag(10U);
                writer.WriteMessageStart();
                if (this.troopNumericData != null)
                {
                    this.troopNumericData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Any tag other than 10 is skipped. If tag 10 appears more than once, the later object
        /// replaces the earlier one.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.troopNumericData = null;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 10U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    // Created before ReadMessageStart, so a false result still leaves an empty
                    // object instead of null.
                    this.troopNumericData = new MapNumericData();
                    if (reader.ReadMessageStart())
                    {
                        this.troopNumericData.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                }
            }
        }

        public void Reset()
        {
            this.troopNumericData = null;
        }
    }

    /// <summary>
    /// The attribute names RecallUnionShipAck, declared below, as the reply type for this request.
    /// </summary>
    [ResponseType("RecallUnionShipAck")]
    public sealed class RecallUnionShipReq : IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public int mapServerID { get; set; }

        public long sceneID { get; set; }

        public long shipID { get; set; }

        public long playerID { get; set; }

        /// <summary>
        /// Tags 8, 16, 24 and 32 are fields 1 to 4 with wire type 0. Each field is written only
        /// when nonzero, so an all-zero request encodes to no bytes.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.mapServerID != 0)
            {
                writer.WriteTag(8U);
                writer.WriteInt32(this.mapServerID);
            }
            if (this.sceneID != 0L)
            {
                writer.WriteTag(16U);
                writer.WriteInt64(this.sceneID);
            }
            if (this.shipID != 0L)
            {
                writer.WriteTag(24U);
                writer.WriteInt64(this.shipID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(32U);
                writer.WriteInt64(this.playerID);
            }
        }

        /// <summary>
        /// Zeroes all four fields, then reads by tag. This switch uses break, with a default branch
        /// that skips unknown tags, which has the same effect as the continue form in
        /// PullUnionShipInfosAck.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.mapServerID = 0;
            this.sceneID = 0L;
            this.shipID = 0L;
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.mapServerID = reader.ReadInt32();
                        break;
                    case 16U:
                        this.sceneID = reader.ReadInt64();
                        break;
                    case 24U:
                        this.shipID = reader.ReadInt64();
                        break;
                    case 32U:
                        this.playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            this.mapServerID = 0;
            this.sceneID = 0L;
            this.shipID = 0L;
            this.playerID = 0L;
        }
    }

    /// <summary>
    /// Holds only errCode, so a reply with errCode 0 encodes to zero bytes.
    /// </summary>
    public sealed class RecallUnionShipAck : IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032U);
                writer.WriteInt32(this.errCode);
            }
        }

        /// <summary>
        /// An empty stream leaves errCode at 0. Any tag other than 8032 is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8032U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.errCode = reader.ReadInt32();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }

    /// <summary>
    /// ResponseType names CreateUnionShipAck as the reply. The request has thirteen fields,
    /// numbered 1 to 13 (tags 10, 16, 24, 32, 40, 48, 58, 66, 72, 80, 90, 96, 104).
    /// </summary>
    [ResponseType("CreateUnionShipAck")]
    public sealed class CreateUnionShipReq : IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public Coord coord { get; set; }

        /// <summary>
        /// Enum at field 2. SeaAreaFlag.None is the value that Encode leaves out and that Decode
        /// sets when the field is absent.
        /// </summary>
        public SeaAreaFlag originSeaArea { get; set; }

        public long createTime { get; set; }

        public long finishTime { get; set; }

        public long unionID { get; set; }

        public long playerID { get; set; }

        /// <summary>
        /// Repeated field 7 (tag 58), written as one nested message per item in list order. The
        /// private setter keeps the list instance fixed.
        /// </summary>
        public List<MapNumericData> numericDatas { get; private set; } = new List<MapNumericData>();

        public MapNumericData troopNumericData { get; set; }

        public long unitID { get; set; }

        public int level { get; set; }

        /// <summary>
        /// Map at field 11 (tag 90), using the same key-1/value-2 entry layout as the other int
        /// maps in this file.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

        public int serverID { get; set; }

        /// <summary>
        /// Enum at field 13 (tag 104 = 13 × 8 + 0). UnionShipState.Standby is the value left out of
        /// the stream.
        /// </summary>
        public UnionShipState shipState { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.coord != null)
            {
                writer.WriteTag(10U);
                writer.WriteMessageStart();
                if (this.coord != null)
                {
                    this.coord.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // WriteEnum writes the enum's int value. None is never written, and Decode restores it
            // when the tag is missing.
            if (this.originSeaArea != SeaAreaFlag.None)
            {
                writer.WriteTag(16U);
                writer.WriteEnum((int)this.originSeaArea);
            }
            if (this.createTime != 0L)
            {
                writer.WriteTag(24U);
                writer.WriteInt64(this.createTime);
            }
            if (this.finishTime != 0L)
            {
                writer.WriteTag(32U);
                writer.WriteInt64(this.finishTime);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(40U);
                writer.WriteInt64(this.unionID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(48U);
                writer.WriteInt64(this.playerID);
            }
            // Every item gets a tag and message brackets. A null item still writes an empty nested
            // message, which Decode reads back as a new empty MapNumericData, not null.
            foreach (MapNumericData mapNumericData in this.numericDatas)
            {
                writer.WriteTag(58U);
                writer.WriteMessageStart();
                if (mapNumericData != null)
                {
                    mapNumericData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.troopNumericData != null)
            {
                writer.WriteTag(66U);
                writer.WriteMessageStart();
                if (this.troopNumericData != null)
                {
                    this.troopNumericData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(72U);
                writer.WriteInt64(this.unitID);
            }
            if (this.level != 0)
            {
                writer.WriteTag(80U);
                writer.WriteInt32(this.level);
            }
            // Same entry layout as soldiers in PullUnionShipInfosAck, but under tag 90 (field 11).
            foreach (KeyValuePair<int, int> keyValuePair in this.soldiers)
            {
                writer.WriteTag(90U);
                writer.WriteMessageStart();
                if (keyValuePair.Key != 0)
                {
                    writer.WriteTag(8U);
                    writer.WriteInt32(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0)
                {
                    writer.WriteTag(16U);
                    writer.WriteInt32(keyValuePair.Value);
                }
                writer.WriteMessageEnd();
            }
            if (this.serverID != 0)
            {
                writer.WriteTag(96U);
                writer.WriteInt32(this.serverID);
            }
            // Standby is treated as the default and is left out of the stream.
            if (this.shipState != UnionShipState.Standby)
            {
                writer.WriteTag(104U);
                writer.WriteEnum((int)this.shipState);
            }
        }

        /// <summary>
        /// Resets all thirteen fields, then reads tags until 0. Unknown tags fall out of the switch
        /// to SkipLastField.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.coord = null;
            this.originSeaArea = SeaAreaFlag.None;
            this.createTime = 0L;
            this.finishTime = 0L;
            this.unionID = 0L;
            this.playerID = 0L;
            this.numericDatas.Clear();
            this.troopNumericData = null;
            this.unitID = 0L;
            this.level = 0;
            this.soldiers.Clear();
            this.serverID = 0;
            this.shipState = UnionShipState.Standby;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 10U:
                        this.coord = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            this.coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 16U:
                        // Casting the raw int to SeaAreaFlag does not check it against the enum's
                        // declared members, so a number with no matching member is kept as is.
                        this.originSeaArea = (SeaAreaFlag)reader.ReadEnum();
                        continue;
                    case 24U:
                        this.createTime = reader.ReadInt64();
                        continue;
                    case 32U:
                        this.finishTime = reader.ReadInt64();
                        continue;
                    case 40U:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 48U:
                        this.playerID = reader.ReadInt64();
                        continue;
                    case 58U:
                    {
                        // The item is added even when ReadMessageStart returns false, whereas a
                        // map entry is dropped in that case. The list therefore gets one element
                        // for every tag-58 field read.
                        MapNumericData item = null;
                        item = new MapNumericData();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        this.numericDatas.Add(item);
                        continue;
                    }
                    case 66U:
                        this.troopNumericData = new MapNumericData();
                        if (reader.ReadMessageStart())
                        {
                            this.troopNumericData.Decode(reader);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 72U:
                        this.unitID = reader.ReadInt64();
                        continue;
                    case 80U:
                        this.level = reader.ReadInt32();
                        continue;
                    case 90U:
                        if (reader.ReadMessageStart())
                        {
                            int num2 = 0;
                            int value = 0;
                            uint num3;
                            while ((num3 = reader.ReadTag()) != 0U)
                            {
                                if (num3 != 8U)
                                {
                                    if (num3 != 16U)
                                    {
                                        reader.SkipLastField();
                                    }
                                    else
                                    {
                                        value = reader.ReadInt32();
                                    }
                                }
                                else
                                {
                                    num2 = reader.ReadInt32();
                                }
                            }
                            // A key repeated in the stream makes Add throw ArgumentException.
                            this.soldiers.Add(num2, value);
                            reader.ReadMessageEnd(false);
                            continue;
                        }
                        continue;
                    case 96U:
                        this.serverID = reader.ReadInt32();
                        continue;
                    case 104U:
                        // As with originSeaArea, the cast keeps whatever integer the stream
                        // carried.
                        this.shipState = (UnionShipState)reader.ReadEnum();
                        continue;
                }
                reader.SkipLastField();
            }
        }

        /// <summary>
        /// Clears the list and map in place and restores both enum defaults, None and Standby.
        /// </summary>
        public void Reset()
        {
            this.coord = null;
            this.originSeaArea = SeaAreaFlag.None;
            this.createTime = 0L;
            this.finishTime = 0L;
            this.unionID = 0L;
            this.playerID = 0L;
            this.numericDatas.Clear();
            this.troopNumericData = null;
            this.unitID = 0L;
            this.level = 0;
            this.soldiers.Clear();
            this.serverID = 0;
            this.shipState = UnionShipState.Standby;
        }
    }

    /// <summary>
    /// Reply carrying errCode plus unitID, mapServerID and sceneID at fields 1 to 3 (tags 8, 16,
    /// 24).
    /// </summary>
    public sealed class CreateUnionShipAck : IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public long unitID { get; set; }

        public int mapServerID { get; set; }

        public long sceneID { get; set; }

        /// <summary>
        /// errCode is written first even though its field number, 1004, is the highest. Decode
        /// matches by tag, so the order of fields in the stream does not matter to it.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032U);
                writer.WriteInt32(this.errCode);
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(8U);
                writer.WriteInt64(this.unitID);
            }
            if (this.mapServerID != 0)
            {
                writer.WriteTag(16U);
                writer.WriteInt32(this.mapServerID);
            }
            if (this.sceneID != 0L)
            {
                writer.WriteTag(24U);
                writer.WriteInt64(this.sceneID);
            }
        }

        /// <summary>
        /// Tag 8032 has no case of its own. The default branch reads it into errCode and skips
        /// every other unknown tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.unitID = 0L;
            this.mapServerID = 0;
            this.sceneID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16U:
                        this.mapServerID = reader.ReadInt32();
                        break;
                    case 24U:
                        this.sceneID = reader.ReadInt64();
                        break;
                    default:
                        if (num != 8032U)
                        {
                            reader.SkipLastField();
                        }
                        else
                        {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.unitID = 0L;
            this.mapServerID = 0;
            this.sceneID = 0L;
        }
    }

    /// <summary>
    /// ResponseType names RemoveUnionShipAck. unitID is field 1 (tag 8) and playerID is field 2
    /// (tag 16).
    /// </summary>
    [ResponseType("RemoveUnionShipAck")]
    public sealed class RemoveUnionShipReq : IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                writer.WriteTag(8U);
                writer.WriteInt64(this.unitID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(16U);
                writer.WriteInt64(this.playerID);
            }
        }

        /// <summary>
        /// Zeroes both fields, reads tags 8 and 16, and skips any other tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unitID = 0L;
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16U:
                        this.playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.unitID = 0L;
            this.playerID = 0L;
        }
    }

    /// <summary>
    /// Carries errCode at field 1004 and a unitID at field 1.
    /// </summary>
    public sealed class RemoveUnionShipAck : IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public long unitID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032U);
                writer.WriteInt32(this.errCode);
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(8U);
                writer.WriteInt64(this.unitID);
            }
        }

        /// <summary>
        /// Uses nested ifs instead of a switch: tag 8 reads unitID, 8032 reads errCode, and
        /// anything else is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.unitID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 8032U)
                    {
                        reader.SkipLastField();
                    }
                    else
                    {
                        this.errCode = reader.ReadInt32();
                    }
                }
                else
                {
                    this.unitID = reader.ReadInt64();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.unitID = 0L;
        }
    }

    /// <summary>
    /// Same wire layout as RemoveUnionShipReq and UpgradeUnionShipLevelReq (unitID at field 1,
    /// playerID at field 2). The bytes alone do not tell these requests apart; only the
    /// ResponseType attribute differs.
    /// </summary>
    [ResponseType("RepairUnionShipAck")]
    public sealed class RepairUnionShipReq : IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                writer.WriteTag(8U);
                writer.WriteInt64(this.unitID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(16U);
                writer.WriteInt64(this.playerID);
            }
        }

        /// <summary>
        /// Zeroes both fields before reading, so a field missing from the stream reads as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unitID = 0L;
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16U:
                        this.playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.unitID = 0L;
            this.playerID = 0L;
        }
    }

    /// <summary>
    /// Same layout as RemoveUnionShipAck: errCode at tag 8032 and unitID at tag 8.
    /// </summary>
    public sealed class RepairUnionShipAck : IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public long unitID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032U);
                writer.WriteInt32(this.errCode);
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(8U);
                writer.WriteInt64(this.unitID);
            }
        }

        /// <summary>
        /// Tag 8 reads unitID, 8032 reads errCode, and all other tags are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.unitID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    if (num != 8032U)
                    {
                        reader.SkipLastField();
                    }
                    else
                    {
                        this.errCode = reader.ReadInt32();
                    }
                }
                else
                {
                    this.unitID = reader.ReadInt64();
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.unitID = 0L;
        }
    }

    /// <summary>
    /// Twelve scalar fields at numbers 1 to 12 (tags 8 to 96), all varints. The class never reads
    /// flag to decide which other fields to write; every field not at its default is written
    /// regardless of flag.
    /// </summary>
    public sealed class UpdateUnionShipNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public UpdateUnionShipDataFlag flag { get; set; }

        public long unitID { get; set; }

        public int level { get; set; }

        public long finishLevelTime { get; set; }

        public long repairFinishTime { get; set; }

        public long pirateStartTime { get; set; }

        public long pirateEndTime { get; set; }

        /// <summary>
        /// Bool at field 8 (tag 64). Only true is written and Decode starts from false, so a false
        /// value and an absent field look the same.
        /// </summary>
        public bool isPirateOpened { get; set; }

        public int pirateStartLevel { get; set; }

        public int pirateLevel { get; set; }

        public int serverID { get; set; }

        public long sceneID { get; set; }

        /// <summary>
        /// Writes the fields in number order, skipping None, zero and false values.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.flag != UpdateUnionShipDataFlag.None)
            {
                writer.WriteTag(8U);
                writer.WriteEnum((int)this.flag);
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(16U);
                writer.WriteInt64(this.unitID);
            }
            if (this.level != 0)
            {
                writer.WriteTag(24U);
                writer.WriteInt32(this.level);
            }
            if (this.finishLevelTime != 0L)
            {
                writer.WriteTag(32U);
                writer.WriteInt64(this.finishLevelTime);
            }
            if (this.repairFinishTime != 0L)
            {
                writer.WriteTag(40U);
                writer.WriteInt64(this.repairFinishTime);
            }
            if (this.pirateStartTime != 0L)
            {
                writer.WriteTag(48U);
                writer.WriteInt64(this.pirateStartTime);
            }
            if (this.pirateEndTime != 0L)
            {
                writer.WriteTag(56U);
                writer.WriteInt64(this.pirateEndTime);
            }
            if (this.isPirateOpened)
            {
                writer.WriteTag(64U);
                writer.WriteBool(this.isPirateOpened);
            }
            if (this.pirateStartLevel != 0)
            {
                writer.WriteTag(72U);
                writer.WriteInt32(this.pirateStartLevel);
            }
            if (this.pirateLevel != 0)
            {
                writer.WriteTag(80U);
                writer.WriteInt32(this.pirateLevel);
            }
            if (this.serverID != 0)
            {
                writer.WriteTag(88U);
                writer.WriteInt32(this.serverID);
            }
            if (this.sceneID != 0L)
            {
                writer.WriteTag(96U);
                writer.WriteInt64(this.sceneID);
            }
        }

        /// <summary>
        /// Clears all twelve fields first, so any field the sender left out reads as its default,
        /// not as a value from an earlier message.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.flag = UpdateUnionShipDataFlag.None;
            this.unitID = 0L;
            this.level = 0;
            this.finishLevelTime = 0L;
            this.repairFinishTime = 0L;
            this.pirateStartTime = 0L;
            this.pirateEndTime = 0L;
            this.isPirateOpened = false;
            this.pirateStartLevel = 0;
            this.pirateLevel = 0;
            this.serverID = 0;
            this.sceneID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        // The enum is cast from the raw int without checking it against declared
                        // members.
                        this.flag = (UpdateUnionShipDataFlag)reader.ReadEnum();
                        break;
                    case 16U:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 24U:
                        this.level = reader.ReadInt32();
                        break;
                    case 32U:
                        this.finishLevelTime = reader.ReadInt64();
                        break;
                    case 40U:
                        this.repairFinishTime = reader.ReadInt64();
                        break;
                    case 48U:
                        this.pirateStartTime = reader.ReadInt64();
                        break;
                    case 56U:
                        this.pirateEndTime = reader.ReadInt64();
                        break;
                    case 64U:
                        this.isPirateOpened = reader.ReadBool();
                        break;
                    case 72U:
                        this.pirateStartLevel = reader.ReadInt32();
                        break;
                    case 80U:
                        this.pirateLevel = reader.ReadInt32();
                        break;
                    case 88U:
                        this.serverID = reader.ReadInt32();
                        break;
                    case 96U:
                        this.sceneID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.flag = UpdateUnionShipDataFlag.None;
            this.unitID = 0L;
            this.level = 0;
            this.finishLevelTime = 0L;
            this.repairFinishTime = 0L;
            this.pirateStartTime = 0L;
            this.pirateEndTime = 0L;
            this.isPirateOpened = false;
            this.pirateStartLevel = 0;
            this.pirateLevel = 0;
            this.serverID = 0;
            this.sceneID = 0L;
        }
    }

    /// <summary>
    /// Carries the attribute map at field 1 (tag 10) and combatPower at field 2 (tag 16). Inside
    /// each map entry, tag 16 means the entry's value, so the same tag number has two meanings
    /// depending on nesting depth.
    /// </summary>
    public sealed class UpdateUnionShipAttrsNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<long, long> shipAttrs { get; private set; } = new Dictionary<long, long>();

        public long combatPower { get; set; }

        /// <summary>
        /// Writes one bracketed entry per attribute, then combatPower at the outer level.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            foreach (KeyValuePair<long, long> keyValuePair in this.shipAttrs)
            {
                writer.WriteTag(10U);
                writer.WriteMessageStart();
                if (keyValuePair.Key != 0L)
                {
                    writer.WriteTag(8U);
                    writer.WriteInt64(keyValuePair.Key);
                }
                if (keyValuePair.Value != 0L)
                {
                    writer.WriteTag(16U);
                    writer.WriteInt64(keyValuePair.Value);
                }
                writer.WriteMessageEnd();
            }
            // This tag 16 is written outside any entry's brackets, so Decode reads it in the outer
            // loop as combatPower and not as an attribute value.
            if (this.combatPower != 0L)
            {
                writer.WriteTag(16U);
                writer.WriteInt64(this.combatPower);
            }
        }

        /// <summary>
        /// Clears both fields, then reads the outer loop: tag 10 opens an entry, 16 is combatPower,
        /// and others are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.shipAttrs.Clear();
            this.combatPower = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 10U)
                {
                    if (num != 16U)
                    {
                        reader.SkipLastField();
                    }
                    else
                    {
                        this.combatPower = reader.ReadInt64();
                    }
                }
                else if (reader.ReadMessageStart())
                {
                    // Key and value start at 0 for each entry. If ReadMessageStart returned false,
                    // this block is skipped and no pair is added.
                    long num2 = 0L;
                    long value = 0L;
                    uint num3;
                    while ((num3 = reader.ReadTag()) != 0U)
                    {
                        if (num3 != 8U)
                        {
                            if (num3 != 16U)
                            {
                                reader.SkipLastField();
                            }
                            else
                            {
                                value = reader.ReadInt64();
                            }
                        }
                        else
                        {
                            num2 = reader.ReadInt64();
                        }
                    }
                    // A repeated attribute key in one stream makes Add throw ArgumentException.
                    this.shipAttrs.Add(num2, value);
                    reader.ReadMessageEnd(false);
                }
            }
        }

        /// <summary>
        /// Clears the map in place and zeroes combatPower.
        /// </summary>
        public void Reset()
        {
            this.shipAttrs.Clear();
            this.combatPower = 0L;
        }
    }

    /// <summary>
    /// ResponseType names UpgradeUnionShipLevelAck. The fields are unitID at 1 and playerID at 2,
    /// as in the remove and repair requests.
    /// </summary>
    [ResponseType("UpgradeUnionShipLevelAck")]
    public sealed class UpgradeUnionShipLevelReq : IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.unitID != 0L)
            {
                writer.WriteTag(8U);
                writer.WriteInt64(this.unitID);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(16U);
                writer.WriteInt64(this.playerID);
            }
        }

        /// <summary>
        /// Reads tags 8 and 16 into unitID and playerID and skips all other tags.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unitID = 0L;
            this.playerID = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16U:
                        this.playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.unitID = 0L;
            this.playerID = 0L;
        }
    }

    /// <summary>
    /// Reply with errCode, unitID at field 1 (tag 8) and finishLevelTime at field 2 (tag 16).
    /// </summary>
    public sealed class UpgradeUnionShipLevelAck : IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public long unitID { get; set; }

        public long finishLevelTime { get; set; }

        /// <summary>
        /// Each of the three fields is written only when nonzero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032U);
                writer.WriteInt32(this.errCode);
            }
            if (this.unitID != 0L)
            {
                writer.WriteTag(8U);
                writer.WriteInt64(this.unitID);
            }
            if (this.finishLevelTime != 0L)
            {
                writer.WriteTag(16U);
                writer.WriteInt64(this.finishLevelTime);
            }
        }

        /// <summary>
        /// Tags 8 and 16 have their own cases. 8032 is handled in the default branch, where every
        /// other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.unitID = 0L;
            this.finishLevelTime = 0L;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                switch (num)
                {
                    case 8U:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16U:
                        this.finishLevelTime = reader.ReadInt64();
                        break;
                    default:
                        if (num != 8032U)
                        {
                            reader.SkipLastField();
                        }
                        else
                        {
                            this.errCode = reader.ReadInt32();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Restores the same zeros that Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.unitID = 0L;
            this.finishLevelTime = 0L;
        }
    }
}
