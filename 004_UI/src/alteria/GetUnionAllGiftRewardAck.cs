/*
 * Carries a reply made of an error code, a gift type, score and level ints, a list of gift IDs, an
 * int-to-int reward map, optional chest info and an added score, and converts it to and from a
 * protobuf-style stream. Scalars are omitted when zero. The ID list is written as one packed block
 * even when it is empty, and the map is written as one nested entry per pair. The list and the map
 * have private setters, so Decode and Reset empty the same instances in place instead of replacing
 * them.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class GetUnionAllGiftRewardAck : IResponse, IMessage
    {
        public int errCode
        {
            get;set;
        }
        public UnionGiftType giftType
        {
            get;set;
        }
        public int curScore
        {
            get;set;
        }
        public int level
        {
            get;set;
        }
        /// <summary>
        /// The private setter and the initializer keep this list non-null for the object's whole
        /// life. Callers fill it with Add, and they never assign it.
        /// </summary>
        public List<long> receivedGiftIDs
        {
            get;private set;
        } = new List<long>();
        /// <summary>
        /// Each key appears only once. Decode fills the dictionary with Add, which throws
        /// ArgumentException if a key repeats within one message.
        /// </summary>
        public Dictionary<int, int> rewards
        {
            get;private set;
        } = new Dictionary<int, int>();
        public UnionPlayerGiftChestInfo chestInfo
        {
            get;set;
        }
        public int addScore
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Tag 8 is field 1, varint. A gift type whose numeric value is 0 is left out and
            // decodes back as UnionGiftType.None.
            if(giftType != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)giftType);
            }
            if(curScore != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(curScore);
            }
            if(level != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(level);
            }
            // Tag 34 is field 4, length-delimited. The IDs are packed, with the values written
            // back to back and no tag per item. The tag and the bracket are written even for an
            // empty list, which produces an empty section.
            writer.WriteTag(34);
            writer.WriteMessageStart();
            {
                foreach (long it in receivedGiftIDs)
                {
                    writer.WriteInt64(it);
                }
            }
            writer.WriteMessageEnd();
            {
                // Each pair gets its own tag-42 entry (field 5, length-delimited), with the key as
                // field 1 and the value as field 2, in the usual protobuf map layout. For example,
                // pair (7, 0) is written with only its key.
                foreach (KeyValuePair<int,int> it in rewards)
                {
                    writer.WriteTag(42);
                    writer.WriteMessageStart();
                    {
                        if(it.Key != 0)
                        {
                            writer.WriteTag(8);
                            writer.WriteInt32(it.Key);
                        }
                        if(it.Value != 0)
                        {
                            writer.WriteTag(16);
                            writer.WriteInt32(it.Value);
                        }
                    }
                    writer.WriteMessageEnd();
                }
            }
            if(chestInfo != null)
            {
                // Tag 50 is field 6, length-delimited. The chest info serializes its own fields
                // inside the bracket.
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if(chestInfo != null)
                {
                    chestInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(addScore != 0)
            {
                // Tag 56 is field 7, varint.
                writer.WriteTag(56);
                writer.WriteInt32(addScore);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            giftType = global::alteria.UnionGiftType.None;
            curScore = 0;
            level = 0;
            // The collections are cleared rather than reassigned, because their setters are
            // private and the same instances must be reused.
            receivedGiftIDs.Clear();
            rewards.Clear();
            chestInfo = null;
            addScore = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {
                        giftType = (global::alteria.UnionGiftType)reader.ReadEnum();
                        break;
                    }
                    case 16:
                    {
                        curScore = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        level = reader.ReadInt32();
                        break;
                    }
                    case 34:
                    {
                        if(reader.ReadMessageStart())
                        {
                            // Packed values are read until the reader reports that the section's
                            // limit is reached. For example, IDs 5 and 9 written by Encode come
                            // back as two Add calls in the same order.
                            while (!reader.ReachedLimit)
                            {
                                long it;
                                it = reader.ReadInt64();
                                receivedGiftIDs.Add(it);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 42:
                    {
                        if(reader.ReadMessageStart())
                        {
                            // The key and value start at 0, so an entry that omits either one, as
                            // Encode does for zeros, still decodes correctly. For example, pair
                            // (0, 3) is written with only the value and reads back as (0, 3).
                            int key = 0;
                            int value = 0;
                            uint tag2;
                            while((tag2 = reader.ReadTag()) != 0)
                            {
                                switch(tag2)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Because the entry is added only after its inner loop ends, the tags
                            // within an entry can arrive in any order. A key repeated across
                            // entries makes Add throw and stops the decode partway.
                            rewards.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 50:
                    {
                        // The chest info is created before ReadMessageStart is called, so a false
                        // return leaves an empty UnionPlayerGiftChestInfo rather than null.
                        chestInfo = new global::alteria.UnionPlayerGiftChestInfo();
                        if(reader.ReadMessageStart())
                        {
                            chestInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 56:
                    {
                        addScore = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unknown top-level tags are skipped, so extra fields do not stop the
                        // decode.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            giftType = global::alteria.UnionGiftType.None;
            curScore = 0;
            level = 0;
            receivedGiftIDs.Clear();
            rewards.Clear();
            chestInfo = null;
            addScore = 0;
        }
    }
}
