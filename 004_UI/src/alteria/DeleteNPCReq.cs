/*
 * A request to delete NPCs by id, and its reply carrying an error code and a list of ids. Both
 * lists travel packed: all int64 values sit in one length-delimited block under tag 10, written
 * between WriteMessageStart and WriteMessageEnd and read back until the reader reaches the block's
 * limit. Decode clears the list before reading, so a reused instance holds only the ids from the
 * latest input.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Ties this request to DeleteNPCAck as its reply type.
    /// </summary>
    [ResponseTypeAttribute("DeleteNPCAck")]
    public sealed class DeleteNPCReq : IRequest
    {
        public List<long> ids { get; private set; } = new List<long>();
        public void Encode(CodedOutputStream writer)
        {
            // The tag and block are written even when ids is empty, giving an empty block that
            // decodes to an empty list.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach(var it in ids)
            {
                writer.WriteInt64(it);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
                 ids.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // If the tag appears twice, ids from both blocks are appended in order, e.g.
                    // blocks [1, 2] and [3] give [1, 2, 3].
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            while(!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt64();
                                ids.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 ids.Clear();
        }
    }
    public sealed class DeleteNPCAck : IResponse
    {
        public int  errCode { get; set; }
        public List<long> ids { get; private set; } = new List<long>();
        public void Encode(CodedOutputStream writer)
        {
            // errCode is written only when nonzero, under field 1004; the ids block follows
            // whether or not the list has items.
            if (errCode != 0)
            { 
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach(var it in ids)
            {
                writer.WriteInt64(it);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
                 errCode = 0;
                 ids.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            while(!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt64();
                                ids.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 errCode = 0;
                 ids.Clear();
        }
    }
}
