/*
 * Converts a union pirate's level, state, union ID, expiry time and fight history to and from the
 * protobuf wire format. The history is one optional BattleFightInfo for its own attack plus a list
 * of BattleFightInfo for attacks against it, each a nested length-delimited block that
 * BattleFightInfo encodes and decodes itself. Decode and Reset apply the same defaults, clearing
 * the list in place.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class UnionPirateUnitInfo : IMessage
    {
        public int pirateLevel { get; set; }

        public UnionPirateState state { get; set; }

        public BattleFightInfo attackFightInfo { get; set; }

        public List<BattleFightInfo> beAttackedFightInfo { get; private set; } = new List<BattleFightInfo>();

        public long unionID { get; set; }

        public long expireTime { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.pirateLevel != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.pirateLevel);
            }

            // Marching is the default state and is never written, so an absent tag 16 decodes as
            // Marching.
            if (this.state != UnionPirateState.Marching)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.state);
            }

            // Tag 26 carries the single attack record and tag 34 the list, so the two uses of
            // BattleFightInfo are told apart only by field number.
            if (this.attackFightInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (this.attackFightInfo != null) { this.attackFightInfo.Encode(writer); }
                writer.WriteMessageEnd();
            }

            // Each list item gets its own tag 34 block, in list order. A null item writes an empty
            // block, which Decode reads back as a new BattleFightInfo, not as null.
            foreach (var _item1 in this.beAttackedFightInfo)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (_item1 != null) { _item1.Encode(writer); }
                writer.WriteMessageEnd();
            }

            if (this.unionID != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.unionID);
            }

            if (this.expireTime != 0L)
            {
                writer.WriteTag(48);
                writer.WriteInt64(this.expireTime);
            }

        }

        public void Decode(CodedInputStream reader)
        {
            this.pirateLevel = 0;
            this.state = UnionPirateState.Marching;
            this.attackFightInfo = null;
            this.beAttackedFightInfo.Clear();
            this.unionID = 0L;
            this.expireTime = 0L;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.pirateLevel = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            this.state = (UnionPirateState)reader.ReadEnum();
                            break;
                        }
                    case 26:
                        {
                            // A second tag 26 replaces attackFightInfo, while every tag 34 appends
                            // to beAttackedFightInfo, so only the list keeps all occurrences.
                            this.attackFightInfo = new BattleFightInfo();
                            if (reader.ReadMessageStart()) { this.attackFightInfo.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 34:
                        {
                            BattleFightInfo _item1 = null;
                            _item1 = new BattleFightInfo();
                            if (reader.ReadMessageStart()) { _item1.Decode(reader); reader.ReadMessageEnd(false); }
                            this.beAttackedFightInfo.Add(_item1);
                            break;
                        }
                    case 40:
                        {
                            this.unionID = reader.ReadInt64();
                            break;
                        }
                    case 48:
                        {
                            this.expireTime = reader.ReadInt64();
                            break;
                        }
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Reset matches the defaults at the top of Decode and the skip checks in Encode, so a
        /// reset object encodes to no bytes.
        /// </summary>
        public void Reset()
        {
            this.pirateLevel = 0;
            this.state = UnionPirateState.Marching;
            this.attackFightInfo = null;
            this.beAttackedFightInfo.Clear();
            this.unionID = 0L;
            this.expireTime = 0L;

        }
    }
}
