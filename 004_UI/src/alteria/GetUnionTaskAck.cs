/*
 * Serializes a response with an error code, an activity id and a map from int keys to
 * UnionActivityProgressItem. Encode emits errCode under tag 8032, then field 1, then one tag-18
 * nested message per pair, holding the key as field 1 and the value message as field 2. Decode
 * clears everything, reads tags until ReadTag returns 0 and rebuilds the map entry by entry.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class GetUnionTaskAck : IResponse
    {
        public Int32 errCode { get; set; }
        public Int64 activityId { get; set; }
        /// <summary>
        /// The setter is private, so the dictionary instance is fixed for the object's life, and
        /// Decode and Reset clear it in place.
        /// </summary>
        public Dictionary<int, UnionActivityProgressItem> progressItems { get; private set; } = new Dictionary<int, UnionActivityProgressItem>();

    public void Encode(CodedOutputStream writer)
    {
        if (errCode != 0) {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);
        }
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        foreach (var __pair in progressItems) {
            writer.WriteTag(18);
            writer.WriteMessageStart();
            if (__pair.Key != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(__pair.Key);
            }
            // A null value produces an entry holding only the key, and Decode then stores null for
            // that key.
            if (__pair.Value != null) {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (__pair.Value != null) {
                    __pair.Value.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            writer.WriteMessageEnd();
        }
    }

    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        activityId = 0;
        // The clear runs before reading because keys absent from the new stream must not survive
        // from a previous decode.
        progressItems.Clear();
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 18: {
                    if (reader.ReadMessageStart()) {
                        var __key = 0;
                        UnionActivityProgressItem __value = null;
                        uint __pairTag;
                        while ((__pairTag = reader.ReadTag()) != 0) {
                            switch (__pairTag) {
                                case 8: {
                                    __key = reader.ReadInt32();
                                    break;
                                }
                                case 18: {
                                    // The item is created before ReadMessageStart is checked, so a
                                    // present but unread body still leaves a default item rather
                                    // than null.
                                    __value = new UnionActivityProgressItem();
                                    if (reader.ReadMessageStart()) {
                                        __value.Decode(reader);
                                        reader.ReadMessageEnd();
                                    }
                                    break;
                                }
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // Add throws on a key already in the map, so a stream that repeats a key
                        // fails the decode.
                        progressItems.Add(__key, __value);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    // The error code is caught in the default branch rather than in its own case.
                    // The result is the same as a case, and every other unknown tag is skipped.
                    if (__tag == 8032) {
                        errCode = reader.ReadInt32();
                    } else {
                        reader.SkipLastField();
                    }
                    break;
            }
        }
    }

    public void Reset()
    {
        errCode = 0;
        activityId = 0;
        progressItems.Clear();
    }
    

    }
}
