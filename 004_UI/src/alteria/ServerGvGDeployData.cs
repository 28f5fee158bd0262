/*
 * Round-trips a per-server deployment table under protobuf fields 1 to 4: a map from long keys to
 * nested deploy records, a flag, and two sets of ids (one int, one long). The map uses one entry
 * frame per pair and delegates each value to the nested type's Encode and Decode. The two sets are
 * always written as packed blocks under tags 26 and 34, even when empty. Decode clears everything
 * Reset clears before reading, then skips unknown tags.
 */
using Bson;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [BsonModel]
    public sealed class ServerGvGDeployData : IMessage
    {
        /// <summary>
        /// Field 1. The values are full nested records, so encoding this map also encodes every
        /// nested troop list and map beneath it.
        /// </summary>
        public Dictionary<long, CrossGvGUnionDeployData> deployData { get; private set; } = new Dictionary<long, CrossGvGUnionDeployData>();

        public bool inBattle { get; set; }

        /// <summary>
        /// A HashSet: duplicates collapse on decode, and the encode order follows the set's
        /// enumeration.
        /// </summary>
        public HashSet<int> alreadyBattleRounds { get; private set; } = new HashSet<int>();

        public HashSet<long> alreadyBattleUnionIDs { get; private set; } = new HashSet<long>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var item in deployData) 
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }

                // A null value writes an entry with only the key, and decoding it gives back null
                // for that key.
                if (item.Value != null) 
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (item.Value != null) 
                    {
                        item.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }

            if (inBattle) 
            {
                writer.WriteTag(16);
                writer.WriteBool(inBattle);
            }

            // Emitted even when the set is empty, as tag 26 followed by an empty block. Elements
            // follow as bare varints; for example, rounds 1 and 2 become bytes 01 02.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var item2 in alreadyBattleRounds) 
            {
                writer.WriteInt32(item2);
            }

            writer.WriteMessageEnd();
            writer.WriteTag(34);
            writer.WriteMessageStart();
            foreach (var item3 in alreadyBattleUnionIDs) 
            {
                writer.WriteInt64(item3);
            }

            writer.WriteMessageEnd();
        }

        public void Decode(CodedInputStream reader)
        {
            deployData.Clear();
            inBattle = false;
            alreadyBattleRounds.Clear();
            alreadyBattleUnionIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    case 10: 
                        if (reader.ReadMessageStart()) 
                        {
                            long key = 0;
                            CrossGvGUnionDeployData value = null;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0) 
                            {
                                switch (tag2) 
                                {
                                    case 8: 
                                        key = reader.ReadInt64();
                                        break;
                                    case 18: 
                                        // The record is created before its frame is opened, so a
                                        // tag 18 whose frame cannot be started leaves an empty
                                        // record rather than null.
                                        value = new CrossGvGUnionDeployData();
                                        if (reader.ReadMessageStart()) 
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Throws if an earlier entry already added this key. An entry lacking
                            // tag 8 is stored under key 0.
                            deployData.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16: 
                        inBattle = reader.ReadBool();
                        break;
                    case 26: 
                        if (reader.ReadMessageStart()) 
                        {
                            // Calls ReadInt32 once per element until the frame's limit, so the
                            // block length alone sets how many rounds are read.
                            while (!reader.ReachedLimit) 
                            {
                                var num = reader.ReadInt32();
                                alreadyBattleRounds.Add(num);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 34: 
                        if (reader.ReadMessageStart()) 
                        {
                            while (!reader.ReachedLimit) 
                            {
                                var num = reader.ReadInt64();
                                alreadyBattleUnionIDs.Add(num);
                            }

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
            deployData.Clear();
            inBattle = false;
            alreadyBattleRounds.Clear();
            alreadyBattleUnionIDs.Clear();
        }
    }
}
