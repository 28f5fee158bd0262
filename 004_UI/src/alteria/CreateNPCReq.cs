/*
 * A request to create an NPC and its reply, both encoded field by field with protobuf tags.
 * CreateNPCReq sends an NPCKind, a configuration id and a linked id, and CreateNPCAck returns an
 * error code and an id. Encode leaves out default values, Decode resets those defaults before
 * reading, and Reset restores the same defaults.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Names CreateNPCAck, declared below, as the reply type for this request.
    /// </summary>
    [ResponseTypeAttribute("CreateNPCAck")]
    public sealed class CreateNPCReq : IRequest
    {
        public NPCKind  kind { get; set; }
        public int  cfgID { get; set; }
        public long  linkID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // GuideActor acts as the default kind. It is never written, and Decode and Reset fall
            // back to it, so a request for GuideActor travels as an absent field.
            if (kind != NPCKind.GuideActor)
            { 
                writer.WriteTag(8);
                writer.WriteEnum((int)kind);
            }
            if (cfgID != 0)
            { 
                writer.WriteTag(16);
                writer.WriteInt32(cfgID);
            }
            if (linkID != 0)
            { 
                writer.WriteTag(24);
                writer.WriteInt64(linkID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 kind = NPCKind.GuideActor;
                 cfgID = 0;
                 linkID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // The raw enum number is cast without a range check, so a number with no
                    // NPCKind member is kept as-is.
                    case 8: kind = (NPCKind)reader.ReadEnum(); break;
                    case 16: cfgID = reader.ReadInt32(); break;
                    case 24: linkID = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 kind = NPCKind.GuideActor;
                 cfgID = 0;
                 linkID = 0;
        }
    }
    public sealed class CreateNPCAck : IResponse
    {
        public int  errCode { get; set; }
        public long  id { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            { 
                // Tag 8032 is field 1004 as a varint (1004 × 8 + 0), numbered apart from the data
                // fields. Decode matches by tag, so the order of fields on the wire does not
                // matter.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (id != 0)
            { 
                // id is field 1 (tag 8), even though it is written after the error code.
                writer.WriteTag(8);
                writer.WriteInt64(id);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 errCode = 0;
                 id = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: id = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 errCode = 0;
                 id = 0;
        }
    }
}
