/*
 * Two notifications about a pirate invasion. One wraps a PirateInvadeBattleData object as a nested
 * message under tag 10, and the other carries a battle end time and an invasion count as plain
 * varints. Encode skips null or zero fields, and Decode resets to those defaults before reading.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PirateInvadeBattleDataNtf : IMessage
    {
        public PirateInvadeBattleData  battleData { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // A null battleData writes nothing, so the receiver's Decode leaves it null.
            if (battleData != null)
            { 
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(battleData != null)
                {
                   battleData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 battleData = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // A fresh object is made for every tag 10. A repeated field therefore
                        // replaces the earlier object instead of merging into it, and battleData
                        // is non-null even if ReadMessageStart returns false.
                        battleData = new PirateInvadeBattleData();
                        if(reader.ReadMessageStart())
                        {
                            battleData.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 battleData = null;
        }
    }
    public sealed class UpdatePirateInvadeNtf : IMessage
    {
        public long  battleEndTime { get; set; }
        public int  invasionCount { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // A zero end time or count is omitted and reads back as zero; tag 8 is field 1 and tag
            // 16 is field 2.
            if (battleEndTime != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt64(battleEndTime);
            }
            if (invasionCount != 0)
            { 
                writer.WriteTag(16);
                writer.WriteInt32(invasionCount);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 battleEndTime = 0;
                 invasionCount = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: battleEndTime = reader.ReadInt64(); break;
                    case 16: invasionCount = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 battleEndTime = 0;
                 invasionCount = 0;
        }
    }
}
