/*
 * Protobuf-style messages for the pirate invasion state. PirateInvadeData holds a map of
 * PirateInvadeBattleData keyed by battle id, plus an end time and a count. It writes that map as
 * repeated field 1 entries, each a nested message with the key as field 1 and the battle as field
 * 2. Both classes follow the same cycle: Encode writes only non-default fields, and Decode calls
 * Reset before reading tags until ReadTag returns 0, so a reused instance keeps nothing from its
 * earlier contents. Tags this code does not know are skipped rather than failing the decode.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// One pirate invasion battle, keyed by Id in PirateInvadeData.battleDatas.
    /// </summary>
    public sealed class PirateInvadeBattleData : IMessage
    {
        public long Id { get; set; }
        public bool isWin { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // A zero Id is not written at all and reaches the reader only as the default that
            // Reset restores; tag 8 is field 1 with varint wire type (1 << 3 | 0 = 8).
            if (Id != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(Id);
            }
            // Only true is written, as tag 16 (field 2, varint, 2 << 3 | 0); false is left out and
            // decodes back to false through Reset.
            if (isWin)
            {
                writer.WriteTag(16);
                writer.WriteBool(isWin);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Resetting first makes fields absent from the stream read as 0 and false instead of
            // keeping values from an earlier decode.
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        Id = reader.ReadInt64();
                        break;
                    case 16:
                        isWin = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            Id = 0;
            isWin = false;
        }
    }

    /// <summary>
    /// The player's pirate invasion state.
    /// </summary>
    public sealed class PirateInvadeData : IMessage
    {
        /// <summary>
        /// The private setter keeps this one dictionary instance for the object's life; Reset
        /// clears it and Decode fills it, so held references stay valid.
        /// </summary>
        public Dictionary<long, PirateInvadeBattleData> battleDatas { get; private set; } = new Dictionary<long, PirateInvadeBattleData>();
        public long battleEndTime { get; set; }
        public int invasionCount { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Each entry is written as tag 10 (field 1, length-delimited) wrapping its own
            // message, with the key as tag 8 and the battle as tag 18 (field 2, length-delimited);
            // an empty dictionary writes nothing.
            foreach (var it in battleDatas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A key of 0 is left out of the entry; the reader's key starts at 0, so it still
                // decodes to 0.
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(it.Key);
                }
                // A null battle writes an entry holding only the key, and on decode that entry
                // stores null under the key.
                if (it.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    it.Value.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if (battleEndTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(battleEndTime);
            }
            if (invasionCount != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(invasionCount);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // If ReadMessageStart returns false, the entry body is not read and
                        // nothing is added to battleDatas.
                        if (reader.ReadMessageStart())
                        {
                            long key = 0;
                            // Both start at defaults so an entry missing a field still yields a
                            // pair; for example, an entry with only tag 8 = 5 adds key 5 mapped to
                            // null.
                            PirateInvadeBattleData value = null;
                            uint entryTag;
                            // This inner loop runs until ReadTag returns 0, which this code takes
                            // as the end of the entry, then the outer loop resumes with the next
                            // top-level tag.
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 18:
                                        // A new battle object is made for each entry, so entries
                                        // never share an instance; if ReadMessageStart returns
                                        // false it stays at its defaults.
                                        value = new PirateInvadeBattleData();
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
                            // Dictionary.Add throws ArgumentException when two entries carry the
                            // same key, so each battle id must appear only once in the stream.
                            battleDatas.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16:
                        battleEndTime = reader.ReadInt64();
                        break;
                    case 24:
                        invasionCount = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            battleDatas.Clear();
            battleEndTime = 0;
            invasionCount = 0;
        }
    }
}
