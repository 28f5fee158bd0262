/*
 * A map of ServerBubble values keyed by a long ID, plus a version number, carried as a protobuf
 * message. Encode writes each dictionary pair as a nested map entry under field 1 and the version
 * as field 2. Decode clears both first and rebuilds the dictionary entry by entry. Each bubble
 * value is written and read by its own Encode and Decode.
 */
using System.Collections.Generic;
using GameCommon;
using alteria;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;
using Utils;

namespace alteria
{
    [Bson.BsonModel]
    public sealed class ServerMapData : IMessage
    {
        public Dictionary<long, ServerBubble> bubbles { get; private set; } = new Dictionary<long, ServerBubble>();
        public int version { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // bubbles
            foreach (var kv in bubbles)
            {
                // Each pair is one entry: the key is field 1 (tag 8) and is omitted when 0, and
                // the value is a field-2 sub-message (tag 18) omitted when null.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != default)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }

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

            // version
            if (version != default)
            {
                // A version of 0 is not written, and Decode then leaves it at 0.
                writer.WriteTag(16);
                writer.WriteInt32(version);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            bubbles.Clear();
            version = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // case 10 : bubbles
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // map key entry start.
                            var key_bubbles = default(long);
                            // Entry defaults: a missing key decodes as 0 and a missing value as
                            // null.
                            var value_bubbles = default(ServerBubble);
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key_bubbles = reader.ReadInt64();
                                        break;
                                    case 18:
                                        // A new ServerBubble is created for tag 18 even if
                                        // ReadMessageStart fails, so the entry then holds an empty
                                        // bubble.
                                        value_bubbles = new ServerBubble();
                                        if (reader.ReadMessageStart())
                                        {
                                            value_bubbles.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws ArgumentException when a key repeats in the stream, which
                            // stops the decode. An entry whose ReadMessageStart fails is never
                            // added.
                            bubbles.Add(key_bubbles, value_bubbles);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // case 16 : version
                    case 16:  version = reader.ReadInt32(); break;
                    default:
                    {
                        // Unknown tags are skipped, so fields other than 1 and 2 do not stop
                        // decoding.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            bubbles.Clear();
            version = 0;
        }
    }
}
