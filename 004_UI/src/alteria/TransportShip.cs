/*
 * Messages for a transport-ship escort feature. ActivityTransportInfo holds one ship's fight
 * replay, timing, combat power, troop and a map of plunder totals. EscortTransportShipServerReq
 * carries similar ship data plus player, union and server IDs, and it names
 * EscortTransportShipServerAck, which returns a single error code, as its response type through
 * the ResponseType attribute. All three encode fields in ascending field order, skipping zero
 * scalars and null messages; Decode resets and then reads tag by tag, skipping unknown tags, and
 * Reset restores the defaults without reading.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ActivityTransportInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Nested replay data; null means no replay and is encoded as an absent field 1.
        /// </summary>
        public ReplayFightInfo fightInfo {get; set;}
        public Int32 transportShipId {get; set;}
        public Int64 startTime {get; set;}
        public Int64 endTime {get; set;}
        /// <summary>
        /// Int64 - 玩家ID Int64 - 掠夺数量
        /// </summary>
        public Dictionary<Int64, Int64> plunderedInfos {get; private set;} = new Dictionary<Int64, Int64>();
        /// <summary>
        /// combatPower and troopId are fields 6 and 7, numbered after the map, so on the wire they
        /// follow the plunder entries.
        /// </summary>
        public Int64 combatPower {get; set;}
        public Int64 troopId {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Field 1, length-delimited (tag 10); ReplayFightInfo encodes itself between the
            // message start and end markers.
            if (fightInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();

                if (fightInfo != null)
                {
                    fightInfo.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (transportShipId != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(transportShipId);
            }

            if (startTime != default(Int64))
            {
                writer.WriteTag(24);
                writer.WriteInt64(startTime);
            }

            if (endTime != default(Int64))
            {
                writer.WriteTag(32);
                writer.WriteInt64(endTime);
            }

            // Each plunder pair becomes a tag-42 map entry (field 5, length-delimited), with the
            // key as inner field 1 and the amount as inner field 2, both varints. A zero key or
            // zero amount is left out and decodes back to 0.
            foreach (var kv in plunderedInfos)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();

                if (kv.Key != default(Int64))
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }

                if (kv.Value != default(Int64))
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(kv.Value);
                }

                writer.WriteMessageEnd();
            }

            if (combatPower != default(Int64))
            {
                writer.WriteTag(48);
                writer.WriteInt64(combatPower);
            }

            if (troopId != default(Int64))
            {
                writer.WriteTag(56);
                writer.WriteInt64(troopId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resetting first means a stream without tag 10 leaves fightInfo null rather than
            // keeping an earlier replay.
            this.fightInfo = null;
            this.transportShipId = default(Int32);
            this.startTime = default(Int64);
            this.endTime = default(Int64);
            this.plunderedInfos.Clear();
            this.combatPower = default(Int64);
            this.troopId = default(Int64);
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 10: //fightInfo
                        // The replay object is created before the nested message is entered, so
                        // fightInfo is non-null whenever tag 10 is seen.
                        this.fightInfo = new ReplayFightInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.fightInfo.Decode(reader);
                            reader.ReadMessageEnd();
                        }

                        break;
                    case 16: //transportShipId
                        this.transportShipId = reader.ReadInt32();
                        break;
                    case 24: //startTime
                        this.startTime = reader.ReadInt64();
                        break;
                    case 32: //endTime
                        this.endTime = reader.ReadInt64();
                        break;
                    case 42: //plunderedInfos
                        // If ReadMessageStart returns false, no entry is added for this tag.
                        if (reader.ReadMessageStart())
                        {
                            // Both key and value default to 0, matching what Encode omits; an
                            // entry with no inner tags decodes as 0 → 0.
                            Int64 key = 0;
                            Int64 value = 0;
                            uint tagNum2;
                            while ((tagNum2 = reader.ReadTag()) != 0)
                            {
                                switch (tagNum2)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws ArgumentException when two entries in one stream share a
                            // key; plunder amounts are not merged. Because ReadMessageEnd comes
                            // after Add, the throw happens while the reader is still inside the
                            // entry.
                            this.plunderedInfos.Add(key, value);
                            reader.ReadMessageEnd();
                        }

                        break;
                    case 48: //combatPower
                        this.combatPower = reader.ReadInt64();
                        break;
                    case 56: //troopId
                        this.troopId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Mirrors Decode's starting state, including dropping the replay reference rather than
            // resetting it.
            this.fightInfo = null;
            this.transportShipId = default(Int32);
            this.startTime = default(Int64);
            this.endTime = default(Int64);
            this.plunderedInfos.Clear();
            this.combatPower = 0;
            this.troopId = 0;
        }
    }

    /// <summary>
    /// 跟全服沟通护送船
    /// </summary>
    [ResponseType(nameof(EscortTransportShipServerAck))]
    public sealed class EscortTransportShipServerReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// The field numbers differ from ActivityTransportInfo: here playerId is field 1,
        /// transportShipId field 2 and fightInfo field 3, so bytes from one class do not decode as
        /// the other.
        /// </summary>
        public Int64 playerId {get; set;}
        public Int32 transportShipId {get; set;}
        public ReplayFightInfo fightInfo {get; set;}
        public Int64 startTime {get; set;}
        public Int64 endTime {get; set;}
        public Int64 combatPower {get; set;}
        public Int64 troopId {get; set;}
        public Int64 unionId {get; set;}
        public Int32 serverId {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerId != default(Int64))
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }

            if (transportShipId != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(transportShipId);
            }

            if (fightInfo != null)
            {
                // Tag 26 is field 3, length-delimited (3 << 3 | 2).
                writer.WriteTag(26);
                writer.WriteMessageStart();

                if (fightInfo != null)
                {
                    fightInfo.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (startTime != default(Int64))
            {
                writer.WriteTag(32);
                writer.WriteInt64(startTime);
            }

            if (endTime != default(Int64))
            {
                writer.WriteTag(40);
                writer.WriteInt64(endTime);
            }

            if (combatPower != default(Int64))
            {
                writer.WriteTag(48);
                writer.WriteInt64(combatPower);
            }

            if (troopId != default(Int64))
            {
                writer.WriteTag(56);
                writer.WriteInt64(troopId);
            }

            // unionId and serverId (fields 8 and 9, tags 64 and 72) have no counterpart in
            // ActivityTransportInfo; a zero value is not sent.
            if (unionId != default(Int64))
            {
                writer.WriteTag(64);
                writer.WriteInt64(unionId);
            }

            if (serverId != default(Int32))
            {
                writer.WriteTag(72);
                writer.WriteInt32(serverId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerId = default(Int64);
            this.transportShipId = default(Int32);
            this.fightInfo = null;
            this.startTime = default(Int64);
            this.endTime = default(Int64);
            this.combatPower = default(Int64);
            this.troopId = default(Int64);
            this.unionId = default(Int64);
            this.serverId = default(Int32);
            uint tagNum;
            // Fields may arrive in any order; each case overwrites its member, so a repeated tag
            // keeps the last value read.
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //playerId
                        this.playerId = reader.ReadInt64();
                        break;
                    case 16: //transportShipId
                        this.transportShipId = reader.ReadInt32();
                        break;
                    case 26: //fightInfo
                        this.fightInfo = new ReplayFightInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.fightInfo.Decode(reader);
                            reader.ReadMessageEnd();
                        }

                        break;
                    case 32: //startTime
                        this.startTime = reader.ReadInt64();
                        break;
                    case 40: //endTime
                        this.endTime = reader.ReadInt64();
                        break;
                    case 48: //combatPower
                        this.combatPower = reader.ReadInt64();
                        break;
                    case 56: //troopId
                        this.troopId = reader.ReadInt64();
                        break;
                    case 64: //unionId
                        this.unionId = reader.ReadInt64();
                        break;
                    case 72: //serverId
                        this.serverId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.playerId = 0;
            this.transportShipId = default(Int32);
            this.fightInfo = null;
            this.startTime = 0;
            this.endTime = 0;
            this.combatPower = 0;
            this.troopId = 0;
            this.unionId = 0;
            this.serverId = default(Int32);
        }
    }

    /// <summary>
    /// Response message for EscortTransportShipServerReq, carrying only errCode.
    /// </summary>
    public sealed class EscortTransportShipServerAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public Int32 errCode {get; set;}

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != default(Int32))
            {
                // Tag 8032 is field 1004 with varint wire type (1004 << 3 | 0). An errCode of 0 is
                // not written, so an empty ack decodes to errCode 0.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default(Int32);
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8032: //errCode
                        this.errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Returns errCode to 0, the same value an ack without tag 8032 decodes to.
            this.errCode = default(Int32);
        }
    }
}
