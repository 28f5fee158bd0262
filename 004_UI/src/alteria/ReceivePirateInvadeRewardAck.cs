/*
 * A request to collect a pirate invasion battle reward by battle id, and its reply. The reply
 * carries an error code, the battle id, a long-to-long map named resLose and a reward id. The map
 * travels as one length-delimited entry per pair under tag 26, with the key as entry field 1 and
 * the value as entry field 2. Decode clears the dictionary and then rebuilds it from these
 * entries.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Declares ReceivePirateInvadeRewardAck as the reply type.
    /// </summary>
    [ResponseTypeAttribute("ReceivePirateInvadeRewardAck")]
    public sealed class ReceivePirateInvadeRewardReq : IRequest
    {
        public long  battleId { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (battleId != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt64(battleId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 battleId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: battleId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 battleId = 0;
        }
    }
    public sealed class ReceivePirateInvadeRewardAck : IResponse
    {
        public int  errCode { get; set; }
        public long  battleId { get; set; }
        public Dictionary<long, long> resLose { get; private set; } = new Dictionary<long, long>();
        public int  battleRewardId { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            { 
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (battleId != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt64(battleId);
            }
            // Zero keys and zero values are left out of an entry. Decode starts each entry at 0,
            // so a pair such as (0, 0) still round-trips as an empty entry.
            foreach(var it in resLose)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(it.Key);
                }
                if (it.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(it.Value);
                }
                writer.WriteMessageEnd();
            }
            if (battleRewardId != 0)
            { 
                writer.WriteTag(32);
                writer.WriteInt32(battleRewardId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 errCode = 0;
                 battleId = 0;
                 resLose.Clear();
                 battleRewardId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: battleId = reader.ReadInt64(); break;
                    case 26:
                        if(reader.ReadMessageStart())
                        {
                            // Key and value start at 0 for each entry, so an entry missing either
                            // field stores 0 for it rather than a value from an earlier entry.
                            long resLose_key = 0;
                            long resLose_value = 0;
                            uint tag_2;
                            // The inner loop ends when ReadTag returns 0 at the end of the entry;
                            // only then is the pair stored.
                            while ((tag_2 = reader.ReadTag()) != 0)
                            {
                                switch(tag_2)
                                {
                                    case 8: resLose_key = reader.ReadInt64(); break;
                                    case 16: resLose_value = reader.ReadInt64(); break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when the same key arrives in
                            // two entries, e.g. a second entry with key 7 ends the decode with
                            // that exception.
                            resLose.Add(resLose_key, resLose_value);
                            reader.ReadMessageEnd();
                        }
                    break;
                    // battleRewardId is field 4 as a varint (tag 32) and is written after all map
                    // entries.
                    case 32: battleRewardId = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 errCode = 0;
                 battleId = 0;
                 resLose.Clear();
                 battleRewardId = 0;
        }
    }
}
