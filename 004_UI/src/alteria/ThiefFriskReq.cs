/*
 * A request and reply about a frisk action, each carrying isGuide and success as varint booleans
 * under fields 1 and 2. The reply adds an error code under field 1004 and a list of EndowItemData
 * objects, one nested message per item under tag 26. Encode writes the flags only when true and
 * skips a zero error code. Decode clears every field first, so absent flags read as false and the
 * item list holds only what the latest input sent.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Names ThiefFriskAck as this request's reply type.
    /// </summary>
    [ResponseTypeAttribute("ThiefFriskAck")]
    public sealed class ThiefFriskReq : IRequest
    {
        public bool  isGuide { get; set; }
        public bool  success { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // False is the default and is not written, so a request with both flags false encodes
            // to zero bytes.
            if (isGuide)
            { 
                writer.WriteTag(8);
                writer.WriteBool(isGuide);
            }
            if (success)
            { 
                writer.WriteTag(16);
                writer.WriteBool(success);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 isGuide = false;
                 success = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: isGuide = reader.ReadBool(); break;
                    case 16: success = reader.ReadBool(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 isGuide = false;
                 success = false;
        }
    }
    public sealed class ThiefFriskAck : IResponse
    {
        public int  errCode { get; set; }
        public bool  isGuide { get; set; }
        public bool  success { get; set; }
        public List<EndowItemData> items { get; private set; } = new List<EndowItemData>();
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            { 
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (isGuide)
            { 
                writer.WriteTag(8);
                writer.WriteBool(isGuide);
            }
            if (success)
            { 
                writer.WriteTag(16);
                writer.WriteBool(success);
            }
            // Each item is its own nested message; a null item still writes tag 26 with an empty
            // body and decodes as a default EndowItemData.
            foreach(var it in items)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if(it != null)
                {
                    it.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 errCode = 0;
                 isGuide = false;
                 success = false;
                 items.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: isGuide = reader.ReadBool(); break;
                    case 16: success = reader.ReadBool(); break;
                    case 26:
                        EndowItemData endowItemDataValue = null;
                        // The item is created and added even if ReadMessageStart returns false, so
                        // the list gains exactly one element for each tag 26 read.
                        endowItemDataValue = new EndowItemData();
                        if(reader.ReadMessageStart())
                        {
                            endowItemDataValue.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        items.Add(endowItemDataValue);
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 errCode = 0;
                 isGuide = false;
                 success = false;
                 items.Clear();
        }
    }
}
