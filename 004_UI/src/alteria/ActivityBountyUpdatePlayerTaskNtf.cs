/*
 * Serializes a notification that carries an activity id and a map from int keys to
 * ActivityBountyTaskData, using protobuf-style tags. Encode writes the activity id as field 1 only
 * when it is nonzero. It then writes one tag-18 entry per map pair, each a nested message with the
 * key as field 1 and the value as field 2. Decode reverses this, clearing state first so that
 * fields missing from the stream come back as 0 or empty. Reset leaves the same defaults Decode
 * starts from.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ActivityBountyUpdatePlayerTaskNtf : IMessage
    {
        public Int64 activityId { get; set; }
        /// <summary>
        /// The setter is private, so callers fill or empty this one dictionary instance rather than
        /// replacing it, and Decode and Reset clear it in place.
        /// </summary>
        public Dictionary<int, ActivityBountyTaskData> playerTask { get; private set; } = new Dictionary<int, ActivityBountyTaskData>();

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        foreach (var __pair in playerTask) {
            writer.WriteTag(18);
            writer.WriteMessageStart();
            // A zero key is left out of the entry, and Decode's key default of 0 restores it, so
            // key 0 still round-trips.
            if (__pair.Key != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(__pair.Key);
            }
            // A null value produces an entry with no field 2, and Decode turns that back into a
            // null value for the key.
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
        activityId = 0;
        playerTask.Clear();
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
                        ActivityBountyTaskData __value = null;
                        uint __pairTag;
                        while ((__pairTag = reader.ReadTag()) != 0) {
                            switch (__pairTag) {
                                case 8: {
                                    __key = reader.ReadInt32();
                                    break;
                                }
                                case 18: {
                                    // The value object is created before ReadMessageStart is
                                    // checked, so a present field 2 yields a non-null default
                                    // object even when its body is not read.
                                    __value = new ActivityBountyTaskData();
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
                        // Dictionary.Add throws ArgumentException when the stream repeats a key,
                        // which aborts the decode with the earlier entries already stored.
                        playerTask.Add(__key, __value);
                        reader.ReadMessageEnd();
                    }
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }

    public void Reset()
    {
        activityId = 0;
        playerTask.Clear();
    }
    

    }
}
