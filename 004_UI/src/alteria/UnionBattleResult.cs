/*
 * Serializes a union's battle result: a union ID, a score and a map from int keys to
 * GvGDirBattleResult messages. Encode writes the two scalars when they are non-zero, then one
 * tag-26 map entry per dictionary pair, handing each value to GvGDirBattleResult.Encode. Decode
 * clears the state and rebuilds the map the same way, and Reset clears it without reading.
 */
using System;
using System.Collections.Generic;

namespace alteria
{
    public sealed class UnionBattleResult : GARBEZO.Google.Protobuf.IMessage
    {
        public Int64 unionID {get; set;}
        public Int32 score {get; set;}
        /// <summary>
        /// The private setter keeps one dictionary instance for the object's lifetime; callers fill
        /// it in place.
        /// </summary>
        public Dictionary<Int32, GvGDirBattleResult> dirBattleResults {get; private set;} = new Dictionary<Int32, GvGDirBattleResult>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unionID != default(Int64))
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionID);
            }

            if (score != default(Int32))
            {
                writer.WriteTag(16);
                writer.WriteInt32(score);
            }

            foreach (var kv in dirBattleResults)
            {
                // Tag 26 is field 3, length-delimited; inside the entry, the key is inner field 1
                // (tag 8) and the value inner field 2 (tag 18).
                writer.WriteTag(26);
                writer.WriteMessageStart();

                if (kv.Key != default(Int32))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                // A null result omits the value tag, and Decode's value variable stays null, so
                // the pair comes back as key → null.
                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();

                    if (kv.Value != null)
                    {
                        kv.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unionID = default(Int64);
            this.score = default(Int32);
            this.dirBattleResults.Clear();
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //unionID
                        this.unionID = reader.ReadInt64();
                        break;
                    case 16: //score
                        this.score = reader.ReadInt32();
                        break;
                    case 26: //dirBattleResults
                        // An entry is added only when ReadMessageStart succeeds.
                        if (reader.ReadMessageStart())
                        {
                            Int32 key = 0;
                            GvGDirBattleResult value = null;
                            uint tagNum2;
                            while ((tagNum2 = reader.ReadTag()) != 0)
                            {
                                switch (tagNum2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // Each tag 18 allocates a fresh result; if one entry
                                        // carried two value tags, the second would replace the
                                        // first.
                                        value = new GvGDirBattleResult();
                                        if (reader.ReadMessageStart())
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws ArgumentException on a key repeated within one stream.
                            this.dirBattleResults.Add(key, value);
                            reader.ReadMessageEnd();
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
            // Reset clears the same three members that Decode resets.
            unionID = 0;
            score = 0;
            dirBattleResults.Clear();

        }
    }
}
