/*
 * Holds one player's entry in a daily activity ranking and converts it to and from the protobuf
 * wire format by hand. Encode writes each field that differs from its default under its own field
 * number. Decode clears every field and then reads tags until the input ends, and Reset clears the
 * same fields without reading. CopyFrom and MergeServerId work only on the in-memory values and
 * play no part in encoding.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace alteria
{
    public sealed class ActivityDailyRankPlayerInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Copies only isFake, score and serverId, so groupId, playerId and updateScoreTime keep
        /// whatever this instance already held. Passing a null other throws a
        /// NullReferenceException.
        /// </summary>
        public void CopyFrom(ActivityDailyRankPlayerInfo other)
        {
            this.isFake = other.isFake;
            this.score = other.score;
            this.serverId = other.serverId;
        }

        /// <summary>
        /// Computed on every read by passing serverId to Utils.M.GetServerId. It is not stored,
        /// encoded or reset.
        /// </summary>
        public int MergeServerId => Utils.M.GetServerId(serverId);

        public int serverId { get; set; }
        public int groupId { get; set; }
        public bool isFake { get; set; }
        public long playerId { get; set; }
        public long score { get; set; }
        public long updateScoreTime { get; set; }
        /// <summary>
        /// Fields equal to their default (0 or false) are left out entirely. A fully reset instance
        /// therefore encodes to zero bytes, and Decode restores the defaults from their absence.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (serverId != default)
            {
                writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(serverId);
            }
            if (groupId != default)
            {
                writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(groupId);
            }
            if (isFake != default)
            {
                writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteBool(isFake);
            }
            if (playerId != default)
            {
                writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(playerId);
            }
            if (score != default)
            {
                writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(score);
            }
            if (updateScoreTime != default)
            {
                writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(updateScoreTime);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clearing first makes an omitted field read back as its default. Without it, a reused
            // instance would keep a value from an earlier decode.
            serverId = default;
            groupId = default;
            isFake = default;
            playerId = default;
            score = default;
            updateScoreTime = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Each case value is the protobuf tag: the field number shifted left three bits,
                // plus the wire type. serverId is field 1 as a varint, so 1<<3|0 = 8, and score is
                // field 5, so 5<<3|0 = 40. A repeated tag overwrites the property, so the last
                // occurrence wins.
                switch (tag)
                {
                    case 8:
                        serverId = reader.ReadInt32();
                        break;
                    case 16:
                        groupId = reader.ReadInt32();
                        break;
                    case 24:
                        isFake = reader.ReadBool();
                        break;
                    case 32:
                        playerId = reader.ReadInt64();
                        break;
                    case 40:
                        score = reader.ReadInt64();
                        break;
                    case 48:
                        updateScoreTime = reader.ReadInt64();
                        break;


                    default:
                        // Unknown tags are skipped rather than rejected, so input carrying extra
                        // fields can still be read.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.serverId = 0;
            this.groupId = 0;
            this.isFake = false;
            this.playerId = 0L;
            this.score = 0L;
            this.updateScoreTime = 0L;
        }
    }
}
