/*
 * Message describing a rally: its id, creation time, creator, target, state, a map of members
 * keyed by 64-bit id, capacities, positions, flags, and server and scene ids. Encode writes
 * non-default scalars, non-null nested messages (TargetInfoData, Vec3) and one nested entry block
 * per member; Decode resets every field, then rebuilds them from tags in any order, skipping
 * unknown ones. The three total properties are computed from members on each access and are
 * neither encoded nor stored in BSON.
 */
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionWarRally : IMessage
    {
        /// <summary>
        /// The dictionary instance is fixed by the private setter; Decode and Reset clear it in
        /// place, so a caller's reference stays valid across decodes.
        /// </summary>
        public Dictionary<System.Int64, UnionWarRallyMember> members
        {
            get;
            private set;
        } = new Dictionary<System.Int64, UnionWarRallyMember>();

        /// <summary>
        /// Each total walks members.Values and dereferences every member, so every map value must
        /// be non-null when it is read; an empty map gives 0.
        /// </summary>
        [BsonIgnore]
        public long TotalSoldierCount => members.Values.Sum(x => x.SoldierCount);

        [BsonIgnore]
        public long TotalMinorHurtSoldierCount => members.Values.Sum(x => x.MinorHurtSoldierCount);

        /// <summary>
        /// Sums the power of all members; like the other totals it is recomputed on each access
        /// rather than cached.
        /// </summary>
        [BsonIgnore]
        public long RallyTotalPower => members.Values.Sum(x => x.power);

        public System.Int64 rallyID { get; set; }

        public System.Int64 createTs { get; set; }

        public System.Int64 creatorPlayerID { get; set; }

        public TargetInfoData target { get; set; }

        /// <summary>
        /// Defaults to RallyStateIdle, which Encode leaves out and Decode restores when field 5 is
        /// absent.
        /// </summary>
        public RallyState state { get; set; }

        public System.Int64 readyEndTs { get; set; }

        public System.Int64 rallyCapacity { get; set; }

        public bool numFullReadyFinished { get; set; }

        public Vec3 rallyPos { get; set; }

        public string targetName { get; set; } = "";

        public System.Int32 memberCapacity { get; set; }

        public bool isFull { get; set; }

        public System.Int32 recommendSoldierType { get; set; }

        public Vec3 expdTpPos { get; set; }

        public bool isExpd { get; set; }

        public System.Int32 rallyServerID { get; set; }

        public System.Int64 rallySceneID { get; set; }

        public System.Int64 targetPower { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (rallyID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(rallyID);
            }
            if (createTs != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(createTs);
            }
            if (creatorPlayerID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(creatorPlayerID);
            }
            // Tag 34 is field 4, length-delimited; a null target writes nothing, and when the
            // field is absent on decode target stays null.
            if (target != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                target?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (state != RallyState.RallyStateIdle)
            {
                writer.WriteTag(40);
                writer.WriteEnum((int)state);
            }
            // Members are written as field 6 (tag 50), one block per entry with the key as field 1
            // (tag 8) and the value as field 2 (tag 18), in the dictionary's enumeration order;
            // Decode accepts them in any position among the other fields.
            foreach (var r4 in members)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                // A key of 0 is omitted inside the entry and decodes back as 0.
                if (r4.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(r4.Key);
                }
                // A null member writes an entry with no value field; Decode then stores null for
                // that key.
                if (r4.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    r4.Value?.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }

            if (readyEndTs != 0L)
            {
                writer.WriteTag(56);
                writer.WriteInt64(readyEndTs);
            }
            if (rallyCapacity != 0L)
            {
                writer.WriteTag(64);
                writer.WriteInt64(rallyCapacity);
            }
            if (numFullReadyFinished != false)
            {
                writer.WriteTag(80);
                writer.WriteBool(numFullReadyFinished);
            }
            if (rallyPos != null)
            {
                writer.WriteTag(90);
                writer.WriteMessageStart();
                rallyPos?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (memberCapacity != 0)
            {
                writer.WriteTag(96);
                writer.WriteInt32(memberCapacity);
            }
            if (isFull != false)
            {
                writer.WriteTag(104);
                writer.WriteBool(isFull);
            }
            if (recommendSoldierType != 0)
            {
                writer.WriteTag(112);
                writer.WriteInt32(recommendSoldierType);
            }
            // targetName is field 15 (tag 122 = 15 << 3 | 2) yet is written after field 14 and
            // before the later ones; the order on the wire follows this code, and Decode does not
            // depend on it.
            if (!string.IsNullOrEmpty(targetName))
            {
                writer.WriteTag(122);
                writer.WriteString(targetName);
            }
            if (expdTpPos != null)
            {
                // From field 16 on, tags exceed 127, so they take two bytes as varints; 130 is 16
                // << 3 | 2.
                writer.WriteTag(130);
                writer.WriteMessageStart();
                expdTpPos?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (isExpd != false)
            {
                writer.WriteTag(136);
                writer.WriteBool(isExpd);
            }
            if (rallyServerID != 0)
            {
                writer.WriteTag(144);
                writer.WriteInt32(rallyServerID);
            }
            if (rallySceneID != 0L)
            {
                writer.WriteTag(152);
                writer.WriteInt64(rallySceneID);
            }
            if (targetPower != 0L)
            {
                writer.WriteTag(160);
                writer.WriteInt64(targetPower);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Every field goes back to its default before reading, since Encode leaves defaults
            // out; nested messages return to null and the member map is emptied.
            rallyID = 0L;
            createTs = 0L;
            creatorPlayerID = 0L;
            target = null;
            state = RallyState.RallyStateIdle;
            members.Clear();
            readyEndTs = 0L;
            rallyCapacity = 0L;
            numFullReadyFinished = false;
            rallyPos = null;
            memberCapacity = 0;
            isFull = false;
            recommendSoldierType = 0;
            targetName = "";
            expdTpPos = null;
            isExpd = false;
            rallyServerID = 0;
            rallySceneID = 0L;
            targetPower = 0L;
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8:
                        rallyID = reader.ReadInt64();
                        break;
                    case 16:
                        createTs = reader.ReadInt64();
                        break;
                    case 24:
                        creatorPlayerID = reader.ReadInt64();
                        break;
                    case 34:
                        // A fresh TargetInfoData is created whenever tag 34 appears, even if
                        // ReadMessageStart returns false and nothing is decoded, so a present
                        // field never leaves target null.
                        target = new TargetInfoData();
                        if (reader.ReadMessageStart())
                        {
                            target.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 40:
                        // The raw integer is cast straight to RallyState; a number with no named
                        // member is kept as that number.
                        state = (RallyState)reader.ReadEnum();
                        break;
                    case 50:
                        // Each tag 50 block holds one entry; the key starts at 0 and the value at
                        // null, so a missing part yields key 0 or a null member.
                        if (reader.ReadMessageStart())
                        {
                            // decode key
                            long temp_key_var = 0;
                            // decode value
                            UnionWarRallyMember temp_value_var = null;
                            uint temp_tag;
                            while (0u != (temp_tag = reader.ReadTag()))
                            {
                                switch (temp_tag)
                                {
                                    case 8:
                                        temp_key_var = reader.ReadInt64();
                                        break;
                                    case 18:
                                        temp_value_var = new UnionWarRallyMember();
                                        if (reader.ReadMessageStart())
                                        {
                                            temp_value_var.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same member id, or two that both omit the key, fail
                            // the decode.
                            members.Add(temp_key_var, temp_value_var);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 56:
                        readyEndTs = reader.ReadInt64();
                        break;
                    case 64:
                        rallyCapacity = reader.ReadInt64();
                        break;
                    case 80:
                        numFullReadyFinished = reader.ReadBool();
                        break;
                    case 90:
                        // As with target, a new Vec3 replaces rallyPos on each tag 90, so the last
                        // occurrence wins.
                        rallyPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            rallyPos.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 96:
                        memberCapacity = reader.ReadInt32();
                        break;
                    case 104:
                        isFull = reader.ReadBool();
                        break;
                    case 112:
                        recommendSoldierType = reader.ReadInt32();
                        break;
                    case 122:
                        targetName = reader.ReadString();
                        break;
                    case 130:
                        // ReadTag returns the whole two-byte tag as one uint, so 130 matches this
                        // case directly.
                        expdTpPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            expdTpPos.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 136:
                        isExpd = reader.ReadBool();
                        break;
                    case 144:
                        rallyServerID = reader.ReadInt32();
                        break;
                    case 152:
                        rallySceneID = reader.ReadInt64();
                        break;
                    case 160:
                        targetPower = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Brings the instance to the same state Decode starts from, so it can be reused.
        /// </summary>
        public void Reset()
        {
            rallyID = 0L;
            createTs = 0L;
            creatorPlayerID = 0L;
            target = null;
            state = RallyState.RallyStateIdle;
            members.Clear();
            readyEndTs = 0L;
            rallyCapacity = 0L;
            numFullReadyFinished = false;
            rallyPos = null;
            memberCapacity = 0;
            isFull = false;
            recommendSoldierType = 0;
            targetName = "";
            expdTpPos = null;
            isExpd = false;
            rallyServerID = 0;
            rallySceneID = 0L;
            targetPower = 0L;
        }
    }
}
