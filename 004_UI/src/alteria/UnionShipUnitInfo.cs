/*
 * Converts the full state of a union ship (its times, union, level, target, soldiers, rally
 * helpers, fight history, numeric data and player list) to and from the protobuf wire format.
 * Encode walks the fields in field-number order and writes each scalar, enum and nested message
 * only when it differs from its default. The two maps, the fight list and the player list each
 * have their own repeated or packed layout. Decode first puts every field back to its default,
 * clearing the four collections in place, then fills them from the tags it reads, and Reset leaves
 * the same state.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class UnionShipUnitInfo : IMessage
    {
        public long createTime { get; set; }

        public long finishTime { get; set; }

        public long unionID { get; set; }

        public int level { get; set; }

        /// <summary>
        /// Soldier counts keyed by int, with both key and count 32-bit on the wire. Like the other
        /// collections here, its setter is private and this class only clears it, never replaces
        /// it.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

        public long targetID { get; set; }

        /// <summary>
        /// Optional nested Vec3. When it is null, tag 50 is not written, and Decode leaves it null
        /// when the tag is absent.
        /// </summary>
        public Vec3 targetPos { get; set; }

        public UnionShipState state { get; set; }

        /// <summary>
        /// Map from one 64-bit ID to another, sent under tag 74 with the same entry layout as
        /// soldiers.
        /// </summary>
        public Dictionary<long, long> rallyAssistancePlayerTroopIds { get; private set; } = new Dictionary<long, long>();

        public int recommendSceneType { get; set; }

        public BattleFightInfo attackFightInfo { get; set; }

        public List<BattleFightInfo> beAttackedFightInfo { get; private set; } = new List<BattleFightInfo>();

        public MapNumericData troopNumericData { get; set; }

        public List<long> playerIDs { get; private set; } = new List<long>();

        public void Encode(CodedOutputStream writer)
        {
            // Scalar fields 1 to 5 use varint tags (field << 3): 8, 16, 24, 32 and 40. A value of
            // 0 is skipped; for example, level = 3 writes tag 32 then 3, while level = 0 writes
            // nothing.
            if (this.createTime != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.createTime);
            }

            if (this.finishTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.finishTime);
            }

            if (this.unionID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionID);
            }

            if (this.level != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.level);
            }

            if (this.targetID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.targetID);
            }

            // Tag 50 is field 6 with wire type 2 ((6 << 3) | 2). The Vec3 writes its own fields
            // inside the block between WriteMessageStart and WriteMessageEnd.
            if (this.targetPos != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (this.targetPos != null) { this.targetPos.Encode(writer); }
                writer.WriteMessageEnd();
            }

            // Standby is the default state, so a ship in Standby sends no tag 56 and Decode
            // restores Standby.
            if (this.state != UnionShipState.Standby)
            {
                writer.WriteTag(56);
                writer.WriteEnum((int)this.state);
            }

            // Each soldier pair becomes a separate tag 66 block, with the key under inner tag 8,
            // the count under inner tag 16, and zero parts left out. For example, {101: 20, 102:
            // 0} writes two blocks, the second holding only key 102, which decodes back to 102 →
            // 0.
            foreach (var _item1 in this.soldiers)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();

                if (_item1.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(_item1.Key);
                }

                if (_item1.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(_item1.Value);
                }

                writer.WriteMessageEnd();
            }

            // Same entry layout as soldiers but with 64-bit keys and values under tag 74. An empty
            // map writes no tag 74.
            foreach (var _item2 in this.rallyAssistancePlayerTroopIds)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();

                if (_item2.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(_item2.Key);
                }

                if (_item2.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(_item2.Value);
                }

                writer.WriteMessageEnd();
            }

            // recommendSceneType is a plain 32-bit field under tag 80, omitted when 0.
            if (this.recommendSceneType != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(this.recommendSceneType);
            }

            // The single attack record goes under tag 90, and each entry of the fight list goes
            // under its own tag 98 in list order.
            if (this.attackFightInfo != null)
            {
                writer.WriteTag(90);
                writer.WriteMessageStart();
                if (this.attackFightInfo != null) { this.attackFightInfo.Encode(writer); }
                writer.WriteMessageEnd();
            }

            foreach (var _item3 in this.beAttackedFightInfo)
            {
                writer.WriteTag(98);
                writer.WriteMessageStart();
                // A null list item still gets an empty block, which Decode reads back as a new
                // BattleFightInfo, not null.
                if (_item3 != null) { _item3.Encode(writer); }
                writer.WriteMessageEnd();
            }

            // Tag 114 is field 14 with wire type 2, and it is omitted when troopNumericData is
            // null.
            if (this.troopNumericData != null)
            {
                writer.WriteTag(114);
                writer.WriteMessageStart();
                if (this.troopNumericData != null) { this.troopNumericData.Encode(writer); }
                writer.WriteMessageEnd();
            }

            // playerIDs is packed: one tag 122 block (field 15, wire type 2) holds every ID back
            // to back. Unlike the other collections, it is written even when empty, so every
            // encoded UnionShipUnitInfo contains at least this tag.
            writer.WriteTag(122);
            writer.WriteMessageStart();
            foreach (var _item4 in this.playerIDs)
            {
                writer.WriteInt64(_item4);
            }

            writer.WriteMessageEnd();

        }

        public void Decode(CodedInputStream reader)
        {
            // Every field is reset before the loop, so anything Encode omitted reads back as its
            // default, not as a value left from an earlier Decode.
            this.createTime = 0L;
            this.finishTime = 0L;
            this.unionID = 0L;
            this.level = 0;
            this.targetID = 0L;
            this.targetPos = null;
            this.state = UnionShipState.Standby;
            this.soldiers.Clear();
            this.rallyAssistancePlayerTroopIds.Clear();
            this.recommendSceneType = 0;
            this.attackFightInfo = null;
            this.beAttackedFightInfo.Clear();
            this.troopNumericData = null;
            this.playerIDs.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.createTime = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            this.finishTime = reader.ReadInt64();
                            break;
                        }
                    case 24:
                        {
                            this.unionID = reader.ReadInt64();
                            break;
                        }
                    case 32:
                        {
                            this.level = reader.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            this.targetID = reader.ReadInt64();
                            break;
                        }
                    case 50:
                        {
                            // A new Vec3 is assigned before ReadMessageStart is checked, so a tag
                            // 50 whose block does not open still leaves targetPos non-null. A
                            // repeated tag 50 replaces the earlier position.
                            this.targetPos = new Vec3();
                            if (reader.ReadMessageStart()) { this.targetPos.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 56:
                        {
                            this.state = (UnionShipState)reader.ReadEnum();
                            break;
                        }
                    case 66:
                        {
                            // Each tag 66 block is one pair. The key and value start at 0, so a
                            // block missing either part still adds an entry.
                            if (reader.ReadMessageStart())
                            {
                                int _key1 = 0;
                                int _value1 = 0;

                                uint _tag1;
                                while ((_tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (_tag1)
                                    {
                                        case 8:
                                            {
                                                _key1 = reader.ReadInt32();
                                                break;
                                            }
                                        case 16:
                                            {
                                                _value1 = reader.ReadInt32();
                                                break;
                                            }
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }

                                // Add throws ArgumentException when a soldier key arrives twice in
                                // one message, ending the decode. The same applies to duplicate
                                // keys under tag 74 below.
                                this.soldiers.Add(_key1, _value1);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 74:
                        {
                            if (reader.ReadMessageStart())
                            {
                                long _key2 = 0L;
                                long _value2 = 0L;

                                uint _tag2;
                                while ((_tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (_tag2)
                                    {
                                        case 8:
                                            {
                                                _key2 = reader.ReadInt64();
                                                break;
                                            }
                                        case 16:
                                            {
                                                _value2 = reader.ReadInt64();
                                                break;
                                            }
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }

                                this.rallyAssistancePlayerTroopIds.Add(_key2, _value2);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 80:
                        {
                            this.recommendSceneType = reader.ReadInt32();
                            break;
                        }
                    case 90:
                        {
                            // A later tag 90 replaces the earlier attack record rather than
                            // merging into it.
                            this.attackFightInfo = new BattleFightInfo();
                            if (reader.ReadMessageStart()) { this.attackFightInfo.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 98:
                        {
                            BattleFightInfo _item3 = null;
                            _item3 = new BattleFightInfo();
                            // Each tag 98 appends one record, whether or not its block opened.
                            if (reader.ReadMessageStart()) { _item3.Decode(reader); reader.ReadMessageEnd(false); }
                            this.beAttackedFightInfo.Add(_item3);
                            break;
                        }
                    case 114:
                        {
                            this.troopNumericData = new MapNumericData();
                            if (reader.ReadMessageStart()) { this.troopNumericData.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 122:
                        {
                            // IDs are read until the block's limit is reached and then appended.
                            // Several tag 122 blocks in one message are therefore concatenated
                            // into one list, and an empty block adds nothing.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    long _item4 = reader.ReadInt64();
                                    this.playerIDs.Add(_item4);
                                }

                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    default:
                        {
                            // Any other tag is skipped, including a known field number sent with
                            // an unexpected wire type.
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Reset must list the same defaults as the start of Decode. A reset object still encodes
        /// to tag 122 with an empty block.
        /// </summary>
        public void Reset()
        {
            this.createTime = 0L;
            this.finishTime = 0L;
            this.unionID = 0L;
            this.level = 0;
            this.targetID = 0L;
            this.targetPos = null;
            this.state = UnionShipState.Standby;
            this.soldiers.Clear();
            this.rallyAssistancePlayerTroopIds.Clear();
            this.recommendSceneType = 0;
            this.attackFightInfo = null;
            this.beAttackedFightInfo.Clear();
            this.troopNumericData = null;
            this.playerIDs.Clear();

        }
    }
}
