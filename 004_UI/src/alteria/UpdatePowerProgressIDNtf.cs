/*
 * A one-field notification carrying an int id as varint field 1, written only when nonzero and set
 * back to 0 by Decode and Reset.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdatePowerProgressIDNtf : IMessage
    {
        public int  id { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (id != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt32(id);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 id = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // A repeated tag 8 keeps the last value read.
                    case 8: id = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 id = 0;
        }
    }
}
