/*
 * Holds a rally's member map and target details, and converts them to and from a protobuf-style
 * tagged stream. Encode writes each field as a tag and a value, but skips zero, false, empty and
 * null values. Decode first resets every field to those same defaults and then fills in whatever
 * tags arrive, so omitted fields round-trip as defaults. Members are written as nested key/value
 * entry messages. The three BsonIgnore totals are recomputed from members on every read and are
 * never stored.
 */
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    
    public sealed class SpecialUnionWarRallyInfo : IMessage {
        [BsonIgnore]
        public long TotalSoldierCount=> members.Values.Sum(x => x.SoldierCount);

        [BsonIgnore]
        public long TotalMinorHurtSoldierCount=> members.Values.Sum(x => x.MinorHurtSoldierCount);
        [BsonIgnore]
        public long RallyTotalPower => members.Values.Sum(member => member.power);
        
        /// <summary>
        /// The private setter means Decode and Reset clear this same dictionary instance in place
        /// instead of replacing it.
        /// </summary>
        public Dictionary<long, UnionWarRallyMember> members { get; private set; } = new Dictionary<long, UnionWarRallyMember>();
        
        public string targetName { get; set; }="";
        
        public TargetInfoData target { get; set; }
        
        public long rallyCapacity { get; set; }
        
        public int memberCapacity { get; set; }
        
        public long leaderPlayerID { get; set; }
        
        public bool isExpd { get; set; }

        public void Encode(CodedOutputStream writer) {
            foreach (var kv in this.members) {
                // Tag 10 is field 1 with the length-delimited wire type ((1 << 3) | 2). Each pair
                // becomes one nested entry whose key is field 1 (tag 8) and whose value is field 2
                // (tag 18).
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key is left out and still comes back as 0 on Decode, because the decoded
                // key starts at 0L.
                if (kv.Key != 0L) {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                if (kv.Value != null) {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kv.Value != null) {
                        kv.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            
            if (this.target != null) {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.target != null) {
                    this.target.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.rallyCapacity != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(this.rallyCapacity);
            }
            
            if (this.memberCapacity != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(this.memberCapacity);
            }
            
            if (this.leaderPlayerID != 0L) {
                writer.WriteTag(40);
                writer.WriteInt64(this.leaderPlayerID);
            }
            
            if (this.isExpd) {
                writer.WriteTag(48);
                writer.WriteBool(this.isExpd);
            }
            
            if (!string.IsNullOrEmpty(this.targetName)) {
                writer.WriteTag(58);
                writer.WriteString(this.targetName);
            }
        }
        
        public void Decode(CodedInputStream reader) {
            // Resetting first matters because Encode omits default values: a field missing from
            // the stream must read as its default rather than keep a value from an earlier Decode.
            this.members.Clear();
            this.target = null;
            this.rallyCapacity = 0L;
            this.memberCapacity = 0;
            this.leaderPlayerID = 0L;
            this.isExpd = false;
            this.targetName = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 10: {
                    // When ReadMessageStart returns false, the case ends without adding an entry.
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    // Decode message map_entry.
                    long key = 0L;
                    UnionWarRallyMember value = null;
                    uint subTag;
                    // Reads entry fields until ReadTag returns 0, the same end signal the outer
                    // loop uses, and skips any unknown sub-field.
                    while ((subTag = reader.ReadTag()) != 0) {
                        switch (subTag) {
                        case 8: {
                            key = reader.ReadInt64();
                            break;
                        }
                        case 18: {
                            value = new UnionWarRallyMember();
                            if (reader.ReadMessageStart()) {
                                value.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        default: {
                            reader.SkipLastField();
                            break;
                        }
                        }
                    }
                    // Add throws if the stream repeats a key. An entry with no field 2 is stored
                    // with a null value.
                    this.members.Add(key, value);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 18: {
                    // target becomes non-null as soon as tag 18 is seen, even when
                    // ReadMessageStart returns false and nothing is decoded into it.
                    this.target = new TargetInfoData();
                    if (reader.ReadMessageStart()) {
                        this.target.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                case 24: {
                    this.rallyCapacity = reader.ReadInt64();
                    break;
                }
                case 32: {
                    this.memberCapacity = reader.ReadInt32();
                    break;
                }
                case 40: {
                    this.leaderPlayerID = reader.ReadInt64();
                    break;
                }
                case 48: {
                    this.isExpd = reader.ReadBool();
                    break;
                }
                case 58: {
                    this.targetName = reader.ReadString();
                    break;
                }
                default: {
                    reader.SkipLastField();
                    break;
                }
                }
            }
        }
        
        /// <summary>
        /// Restores the same defaults that Decode starts from, and keeps the existing members
        /// instance.
        /// </summary>
        public void Reset() {
            this.members.Clear();
            this.target = null;
            this.rallyCapacity = 0L;
            this.memberCapacity = 0;
            this.leaderPlayerID = 0L;
            this.isExpd = false;
            this.targetName = "";
        }
    }
}
