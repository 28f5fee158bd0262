/*
 * Defines request, response and notification messages that serialize themselves to and from a
 * protobuf-style coded stream. Each class pairs an Encode method that writes only non-default
 * fields, each preceded by a wire tag, with a Decode method. Decode first resets every field to
 * its default, then reads tags until ReadTag returns 0, dispatching on each tag and skipping
 * unknown ones. Every request class carries a ResponseType attribute naming its matching Ack
 * class, and every Ack class carries an errCode at tag 8032. Nested messages are framed with
 * WriteMessageStart/WriteMessageEnd on write and ReadMessageStart/ReadMessageEnd on read, and
 * Reset restores the same defaults Decode starts from so an instance can be reused.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// Response carrying a battle outcome, four power values, an optional nested mail info and a
    /// round count. Tags follow the protobuf rule of field number times 8 plus wire type, so 8 is
    /// field 1 as a varint, 56 is field 7 as a varint, and 50 is field 6 length-delimited (6 × 8 +
    /// 2).
    /// </summary>
    public sealed class M2GCalcRouteBattleResultAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// Error code written under tag 8032, which is field 1004 as a varint (1004 × 8 + 0); a
        /// value of 0 is never written, so a reader that sees no such tag leaves it at 0.
        /// </summary>
        public int errCode { get; set; }
        public BattleResult battleResult { get; set; }
        public long attackerMaxPower { get; set; }
        public long defenderMaxPower { get; set; }
        public long attackerCurPower { get; set; }
        public long defenderCurPower { get; set; }
        public MailTypeExtraInfo mailExtraInfo { get; set; }
        public int roundCount { get; set; }

        /// <summary>
        /// Fields are written in a fixed order, errCode first, and each one is dropped when it
        /// holds its default, so an all-default instance encodes to zero bytes.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            // The enum is compared by its integer value, so only a nonzero value reaches the
            // stream; WriteEnum then writes that integer as a varint.
            if ((int)battleResult != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)battleResult);
            }

            // The four power fields go out as 64-bit varints at fields 2 to 5 (tags 16, 24, 32,
            // 40); a zero value is dropped, and the decoder turns its absence back into 0.
            if (attackerMaxPower != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(attackerMaxPower);
            }

            if (defenderMaxPower != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(defenderMaxPower);
            }

            if (attackerCurPower != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(attackerCurPower);
            }

            if (defenderCurPower != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(defenderCurPower);
            }

            // The nested message is framed between WriteMessageStart and WriteMessageEnd so the
            // reader can tell where it ends; a null reference writes neither the tag nor the
            // frame.
            if (mailExtraInfo != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (mailExtraInfo != null)
                {
                    mailExtraInfo.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (roundCount != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(roundCount);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every field is reset before reading so values from an earlier decode cannot survive
            // in fields this stream omits; battleResult restarts at BattleResult.Lose rather than
            // at a cast zero.
            errCode = 0;
            battleResult = BattleResult.Lose;
            attackerMaxPower = 0;
            defenderMaxPower = 0;
            attackerCurPower = 0;
            defenderCurPower = 0;
            mailExtraInfo = null;
            roundCount = 0;

            uint tag;
            // The loop ends when ReadTag yields 0. If a scalar tag appears twice, the later value
            // overwrites the earlier one.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        battleResult = (BattleResult)reader.ReadEnum();
                        break;
                    case 16:
                        attackerMaxPower = reader.ReadInt64();
                        break;
                    case 24:
                        defenderMaxPower = reader.ReadInt64();
                        break;
                    case 32:
                        attackerCurPower = reader.ReadInt64();
                        break;
                    case 40:
                        defenderCurPower = reader.ReadInt64();
                        break;
                    case 50:
                        // A fresh instance is assigned before ReadMessageStart is checked, so even
                        // when that call returns false the field ends up as a non-null, undecoded
                        // MailTypeExtraInfo rather than null.
                        mailExtraInfo = new MailTypeExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            mailExtraInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 56:
                        roundCount = reader.ReadInt32();
                        break;
                    // Unknown tags are passed over with SkipLastField, so fields the reader does
                    // not know are consumed and do not stop the parse.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Restores the same defaults that Decode begins with, including BattleResult.Lose and a
        /// null mailExtraInfo.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            battleResult = BattleResult.Lose;
            attackerMaxPower = 0;
            defenderMaxPower = 0;
            attackerCurPower = 0;
            defenderCurPower = 0;
            mailExtraInfo = null;
            roundCount = 0;
        }
    }

    /// <summary>
    /// Notification with two int32 fields, routeCfgId at tag 8 (field 1) and level at tag 16 (field
    /// 2); each is omitted from the stream when it is 0.
    /// </summary>
    public sealed class UpdateRouteLevelNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int routeCfgId { get; set; }
        public int level { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (routeCfgId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(routeCfgId);
            }

            if (level != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(level);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields are zeroed first, so a message that omits level decodes it as 0 instead
            // of keeping a value from an earlier decode.
            routeCfgId = 0;
            level = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        routeCfgId = reader.ReadInt32();
                        break;
                    case 16:
                        level = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            routeCfgId = 0;
            level = 0;
        }
    }
    /// <summary>
    /// The ResponseType attribute names EnterWorldMapAck as the reply for this request. pos is a
    /// nested Vec3 at tag 10 (field 1, length-delimited: 1 × 8 + 2), and unitID is a 64-bit varint
    /// at tag 16.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("EnterWorldMapAck")]
    public sealed class EnterWorldMapReq : GARBEZO.Google.Protobuf.IRequest
    {
        public Vec3 pos { get; set; }
        public long unitID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // pos is sent only when non-null; when sent, its bytes are wrapped in message framing
            // so the reader knows where the Vec3 ends and unitID begins.
            if (pos != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (pos != null)
                {
                    pos.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (unitID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unitID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // pos is nulled first, so a stream without tag 10 leaves it null, while a stream with
            // tag 10 always yields a new Vec3 instance.
            pos = null;
            unitID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        pos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            pos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16:
                        unitID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            pos = null;
            unitID = 0;
        }
    }

    /// <summary>
    /// Reply to EnterWorldMapReq with an error code, a 64-bit cityId at field 1 (tag 8), and a
    /// nested Coord cityPos at field 2 (tag 18 = 2 × 8 + 2).
    /// </summary>
    public sealed class EnterWorldMapAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }
        public long cityId { get; set; }
        public Coord cityPos { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (cityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(cityId);
            }

            if (cityPos != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (cityPos != null)
                {
                    cityPos.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // All three fields are reset up front; cityPos goes back to null, so it stays null
            // unless tag 18 is present.
            errCode = 0;
            cityId = 0;
            cityPos = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        cityId = reader.ReadInt64();
                        break;
                    case 18:
                        cityPos = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            cityPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // errCode's tag 8032 is matched here in the default branch rather than as its
                    // own case. The result is the same as a dedicated case, and any other tag is
                    // skipped.
                    default:
                        if (tag == 8032u)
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

        public void Reset()
        {
            errCode = 0;
            cityId = 0;
            cityPos = null;
        }
    }
    /// <summary>
    /// Request with no fields. Encode writes nothing, and the ResponseType attribute names
    /// LeaveCurrentMapAck as the reply.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("LeaveCurrentMapAck")]
    public sealed class LeaveCurrentMapReq : GARBEZO.Google.Protobuf.IRequest
    {
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Even with no known fields, Decode walks the whole stream and skips each tag, so a
            // payload carrying extra fields is consumed rather than left partly unread.
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Reply holding only errCode; an empty stream decodes to errCode 0.
    /// </summary>
    public sealed class LeaveCurrentMapAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Only tag 8032 is recognised; each other tag falls through to
                        // SkipLastField.
                        if (tag == 8032u)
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

        public void Reset()
        {
            errCode = 0;
        }
    }
    /// <summary>
    /// Request for TeleportCityAck with a target Coord at field 1 (tag 10), an item config id at
    /// field 2 (tag 16), and a flag at field 3 (tag 24 = 3 × 8 + 0).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("TeleportCityAck")]
    public sealed class TeleportCityReq : GARBEZO.Google.Protobuf.IRequest
    {
        public Coord coord { get; set; }
        public int teleportItemCfgID { get; set; }
        public bool onUnionCreated { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // coord is written only when set; a null coord produces no tag, and the decoder then
            // leaves coord null.
            if (coord != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (coord != null)
                {
                    coord.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (teleportItemCfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(teleportItemCfgID);
            }

            // The bool is written only when true, so false and absent look the same on the wire,
            // and both decode to false.
            if (onUnionCreated)
            {
                writer.WriteTag(24);
                writer.WriteBool(onUnionCreated);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            coord = null;
            teleportItemCfgID = 0;
            onUnionCreated = false;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        coord = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16:
                        teleportItemCfgID = reader.ReadInt32();
                        break;
                    case 24:
                        onUnionCreated = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            coord = null;
            teleportItemCfgID = 0;
            onUnionCreated = false;
        }
    }

    /// <summary>
    /// Reply echoing a Coord and the onUnionCreated flag. Here the flag sits at tag 16 (field 2),
    /// whereas TeleportCityReq puts it at tag 24 (field 3), so the two classes cannot read each
    /// other's flag.
    /// </summary>
    public sealed class TeleportCityAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }
        public Coord coord { get; set; }
        public bool onUnionCreated { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (coord != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (coord != null)
                {
                    coord.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (onUnionCreated)
            {
                writer.WriteTag(16);
                writer.WriteBool(onUnionCreated);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Defaults are set before the loop: errCode 0, coord null and flag false. Decoding an
            // empty stream therefore yields exactly a Reset instance.
            errCode = 0;
            coord = null;
            onUnionCreated = false;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        coord = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16:
                        onUnionCreated = reader.ReadBool();
                        break;
                    default:
                        if (tag == 8032u)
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

        public void Reset()
        {
            errCode = 0;
            coord = null;
            onUnionCreated = false;
        }
    }
    /// <summary>
    /// Request for TeleportShipAck with a destination Coord at field 1, plus unitID and
    /// operatorPlayerID as 64-bit varints at fields 2 and 3 (tags 16 and 24).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("TeleportShipAck")]
    public sealed class TeleportShipReq : GARBEZO.Google.Protobuf.IRequest
    {
        public Coord coord { get; set; }
        public long unitID { get; set; }
        public long operatorPlayerID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The nested Coord is framed so its length is known to the reader; the numeric fields
            // after it are written only when nonzero.
            if (coord != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (coord != null)
                {
                    coord.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (unitID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unitID);
            }

            if (operatorPlayerID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(operatorPlayerID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            coord = null;
            unitID = 0;
            operatorPlayerID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        coord = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16:
                        unitID = reader.ReadInt64();
                        break;
                    case 24:
                        operatorPlayerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            coord = null;
            unitID = 0;
            operatorPlayerID = 0;
        }
    }

    /// <summary>
    /// Reply with errCode and a nested Coord at tag 10. An error reply with no coord decodes with
    /// coord left null.
    /// </summary>
    public sealed class TeleportShipAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }
        public Coord coord { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (coord != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (coord != null)
                {
                    coord.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            coord = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        coord = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            coord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        if (tag == 8032u)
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

        public void Reset()
        {
            errCode = 0;
            coord = null;
        }
    }

    /// <summary>
    /// Notification carrying a single nested Coord at tag 10. If coord is null, the encoded message
    /// is empty and decodes back to null.
    /// </summary>
    public sealed class UpdateCityPosNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public Coord coord { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (coord != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (coord != null)
                {
                    coord.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            coord = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        coord = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            coord.Decode(reader);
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
            coord = null;
        }
    }
    /// <summary>
    /// Request for GetMeshPathsAck that mixes position types. startPos is a Coord at field 1,
    /// targetPos is a Vec3 at field 4 (tag 34 = 4 × 8 + 2), and obstacleID, troopID and resIndex
    /// are varints at fields 2, 3 and 5.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("GetMeshPathsAck")]
    public sealed class GetMeshPathsReq : GARBEZO.Google.Protobuf.IRequest
    {
        public Coord startPos { get; set; }
        public long obstacleID { get; set; }
        public long troopID { get; set; }
        public Vec3 targetPos { get; set; }
        public int resIndex { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The two nested positions are framed independently, so either may be sent without the
            // other; each null one is skipped entirely.
            if (startPos != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (startPos != null)
                {
                    startPos.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (obstacleID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(obstacleID);
            }

            if (troopID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(troopID);
            }

            if (targetPos != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (targetPos != null)
                {
                    targetPos.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (resIndex != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(resIndex);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both nested positions are nulled and the numeric fields zeroed before the tag loop,
            // so only what this stream carries is set afterwards.
            startPos = null;
            obstacleID = 0;
            troopID = 0;
            targetPos = null;
            resIndex = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        startPos = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            startPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16:
                        obstacleID = reader.ReadInt64();
                        break;
                    case 24:
                        troopID = reader.ReadInt64();
                        break;
                    case 34:
                        targetPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            targetPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 40:
                        resIndex = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            startPos = null;
            obstacleID = 0;
            troopID = 0;
            targetPos = null;
            resIndex = 0;
        }
    }

    /// <summary>
    /// Reply carrying a list of Coord points plus the troopID they belong to, together with errCode
    /// at tag 8032.
    /// </summary>
    public sealed class GetMeshPathsAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// The list is created once, at construction, and has a private setter. Decode and Reset
        /// clear it instead of reallocating, so a reference taken earlier keeps pointing at this
        /// instance's live list.
        /// </summary>
        public System.Collections.Generic.List<Coord> points { get; private set; } = new System.Collections.Generic.List<Coord>();
        public long troopID { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            // The repeated field is written unpacked, with its own tag 10 and framing for each
            // element, so three points produce three tag-10 entries. A null element is written as
            // an empty framed message, which decodes back as a default Coord.
            foreach (var item in points)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (troopID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(troopID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            // Clearing first matters because case 10 only appends; without it, a reused instance
            // would keep adding points across successive decodes.
            points.Clear();
            troopID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // Each tag-10 occurrence appends one new Coord in stream order. When
                        // ReadMessageStart returns false, the appended Coord stays undecoded but
                        // still occupies a slot in the list.
                        Coord _item = null;
                        _item = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            _item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        points.Add(_item);
                        break;
                    case 16:
                        troopID = reader.ReadInt64();
                        break;
                    default:
                        if (tag == 8032u)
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

        public void Reset()
        {
            errCode = 0;
            points.Clear();
            troopID = 0;
        }
    }
    /// <summary>
    /// Empty request whose ResponseType attribute names RecoverCityHpAck as the reply; its Encode
    /// writes zero bytes.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("RecoverCityHpAck")]
    public sealed class RecoverCityHpReq : GARBEZO.Google.Protobuf.IRequest
    {
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Reply holding only errCode, read from tag 8032 in the default branch.
    /// </summary>
    public sealed class RecoverCityHpAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        if (tag == 8032u)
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

        public void Reset()
        {
            errCode = 0;
        }
    }
    /// <summary>
    /// Request for MapPlayerOnlineRegisterAck with a nested player info at field 1, two packed
    /// lists of 64-bit ids at fields 2 and 3, and a refresh flag at field 4 (tag 32).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType("MapPlayerOnlineRegisterAck")]
    public sealed class MapPlayerOnlineRegisterReq : GARBEZO.Google.Protobuf.IRequest
    {
        public PlayerSyncCityUnitInfo playerInfo { get; set; }
        public System.Collections.Generic.List<long> mapTroopIds { get; private set; } = new System.Collections.Generic.List<long>();
        public System.Collections.Generic.List<long> intelTaskIds { get; private set; } = new System.Collections.Generic.List<long>();
        public bool needRefreshCityPos { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (playerInfo != null)
                {
                    playerInfo.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // Unlike the conditional fields, both id lists are always written. Tag 18 (field 2)
            // and tag 26 (field 3) each open a framed block and write the values back to back, so
            // an empty list still emits a tag and an empty block. For example, mapTroopIds [5, 7]
            // becomes one tag-18 block holding two varints.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var item in mapTroopIds)
            {
                writer.WriteInt64(item);
            }

            writer.WriteMessageEnd();
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var item in intelTaskIds)
            {
                writer.WriteInt64(item);
            }

            writer.WriteMessageEnd();
            if (needRefreshCityPos)
            {
                writer.WriteTag(32);
                writer.WriteBool(needRefreshCityPos);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // The lists are cleared rather than replaced because their setters are private and
            // both decode paths only append to them.
            playerInfo = null;
            mapTroopIds.Clear();
            intelTaskIds.Clear();
            needRefreshCityPos = false;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        playerInfo = new PlayerSyncCityUnitInfo();
                        if (reader.ReadMessageStart())
                        {
                            playerInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 18:
                        // The packed block is read by calling ReadInt64 until ReachedLimit reports
                        // the end of the framed length, and then ReadMessageEnd closes it. An
                        // empty block therefore adds nothing, and several tag-18 blocks in one
                        // stream are concatenated into one list.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var _item = reader.ReadInt64();
                                mapTroopIds.Add(_item);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 26:
                        // The same packed read as for mapTroopIds, appending to intelTaskIds; the
                        // earlier Clear keeps ids from a previous decode out of the result.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var _item = reader.ReadInt64();
                                intelTaskIds.Add(_item);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 32:
                        needRefreshCityPos = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            playerInfo = null;
            mapTroopIds.Clear();
            intelTaskIds.Clear();
            needRefreshCityPos = false;
        }
    }

    /// <summary>
    /// Notification carrying an online flag at tag 8 (field 1, varint) and a session string at tag
    /// 18 (field 2, length-delimited).
    /// </summary>
    public sealed class NotifyCityPlayerOnlineNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public bool isOnline { get; set; }
        /// <summary>
        /// sessionID starts as an empty string, and Decode and Reset set it back to empty, not
        /// null, whenever no value is present.
        /// </summary>
        public string sessionID { get; set; } = "";

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (isOnline)
            {
                writer.WriteTag(8);
                writer.WriteBool(isOnline);
            }

            // Both null and empty strings are omitted, so after a round trip a null sessionID
            // comes back as an empty string.
            if (!string.IsNullOrEmpty(sessionID))
            {
                writer.WriteTag(18);
                writer.WriteString(sessionID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resetting to false and empty before the loop means a message carrying only tag 18
            // decodes with isOnline false.
            isOnline = false;
            sessionID = "";

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        isOnline = reader.ReadBool();
                        break;
                    case 18:
                        sessionID = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            isOnline = false;
            sessionID = "";
        }
    }
}
