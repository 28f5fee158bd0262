/*
 * Defines protobuf wire messages for research. Two notifications push a researching-state object
 * and lists of Technology entries, and request/reply pairs carry a research id plus optional
 * nested state. Each class encodes fields as tag and value, decodes by resetting its fields and
 * reading tags until ReadTag returns 0 while skipping unknown ones, and restores the same defaults
 * in Reset. Nested TechResearchingInfo and Technology values are written between WriteMessageStart
 * and WriteMessageEnd. They are read back by creating a new instance and calling its Decode
 * between ReadMessageStart and ReadMessageEnd(false). Replies put errCode under tag 8032, which is
 * field 1004 as a varint.
 */
namespace alteria
{
    using System.Collections.Generic;
    using GARBEZO.Google.Protobuf;
    
    /// <summary>
    /// Holds an optional researchingInfo as field 1 (tag 10) and a repeated techs list as field 3
    /// (tag 0x1a).
    /// </summary>
    public sealed class UpdateTechInfoNtf : IMessage
    {
        public TechResearchingInfo researchingInfo { get; set; }

        public List<Technology> techs { get; private set; } = new List<Technology>();

        public void Encode(CodedOutputStream writer)
        {
            // A null researchingInfo writes nothing, and Decode resets it to null, so an absent
            // value round-trips as null.
            if (this.researchingInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.researchingInfo != null)
                {
                    this.researchingInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            foreach (Technology tech in this.techs)
            {
                writer.WriteTag(0x1a);
                writer.WriteMessageStart();
                if (tech != null)
                {
                    tech.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.researchingInfo = null;
            this.techs.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        // A new object replaces any earlier one even when ReadMessageStart returns
                        // false. A present field therefore always yields a non-null instance.
                        this.researchingInfo = new TechResearchingInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.researchingInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;

                    case 0x1a:
                        {
                            Technology item = null;
                            item = new Technology();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            // Each tag 0x1a appends one element in stream order. A null entry on
                            // the encode side reads back as a default Technology.
                            this.techs.Add(item);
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
            this.researchingInfo = null;
            this.techs.Clear();
        }
    }

    /// <summary>
    /// Carries completed ids as a packed int32 list in field 1 (tag 10) and a repeated techs list
    /// in field 3.
    /// </summary>
    public sealed class CompleteTechInfoNtf : IMessage
    {
        public List<int> completeIds { get; private set; } = new List<int>();

        public List<Technology> techs { get; private set; } = new List<Technology>();

        public void Encode(CodedOutputStream writer)
        {
            // The packed list is written unconditionally. An empty completeIds still produces tag
            // 10 followed by an empty frame.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (int num in this.completeIds)
            {
                // Values are written back to back without their own tags, which is why Decode
                // reads by ReachedLimit instead of by tag.
                writer.WriteInt32(num);
            }
            writer.WriteMessageEnd();
            foreach (Technology tech in this.techs)
            {
                writer.WriteTag(0x1a);
                writer.WriteMessageStart();
                if (tech != null)
                {
                    tech.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.completeIds.Clear();
            this.techs.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // ReachedLimit becomes true at the end of the packed frame, so for an
                            // empty list the loop body never runs. If tag 10 occurs more than
                            // once, the ids from each occurrence are appended.
                            while (!reader.ReachedLimit)
                            {
                                int item = reader.ReadInt32();
                                this.completeIds.Add(item);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;

                    case 0x1a:
                        {
                            Technology item = null;
                            item = new Technology();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.techs.Add(item);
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
            this.completeIds.Clear();
            this.techs.Clear();
        }
    }
    /// <summary>
    /// The attribute names ResearchTechAck. The request sends researchID, the useGem flag and
    /// researchType as varint fields 1 to 3, omitting zero and false.
    /// </summary>
    [ResponseType("ResearchTechAck")]
    public sealed class ResearchTechReq : IRequest
    {
        public int researchID { get; set; }

        public bool useGem { get; set; }

        public int researchType { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
            // Only a true useGem is written. Decode resets it to false, so a missing field 2 means
            // false.
            if (this.useGem)
            {
                writer.WriteTag(0x10);
                writer.WriteBool(this.useGem);
            }
            if (this.researchType != 0)
            {
                writer.WriteTag(0x18);
                writer.WriteInt32(this.researchType);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.researchID = 0;
            this.useGem = false;
            this.researchType = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        this.researchID = reader.ReadInt32();
                        break;

                    case 0x10:
                        this.useGem = reader.ReadBool();
                        break;

                    case 0x18:
                        this.researchType = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns to the defaults Decode starts from. Encoding right after Reset writes nothing.
        /// </summary>
        public void Reset()
        {
            this.researchID = 0;
            this.useGem = false;
            this.researchType = 0;
        }
    }

    /// <summary>
    /// Reply with errCode, nested researchingInfo (field 1, tag 10), nested tech (field 2, tag
    /// 0x12) and useGem as field 3 (tag 0x18). In ResearchTechReq, field 2 is the useGem bool, so
    /// the same field numbers mean different things in the two directions.
    /// </summary>
    public sealed class ResearchTechAck : IResponse
    {
        public int errCode { get; set; }

        public TechResearchingInfo researchingInfo { get; set; }

        public Technology tech { get; set; }

        public bool useGem { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.researchingInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.researchingInfo != null)
                {
                    this.researchingInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.tech != null)
            {
                writer.WriteTag(0x12);
                writer.WriteMessageStart();
                if (this.tech != null)
                {
                    this.tech.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // useGem sits at tag 0x18 here, one field later than in the request.
            if (this.useGem)
            {
                writer.WriteTag(0x18);
                writer.WriteBool(this.useGem);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.researchingInfo = null;
            // Both nested fields reset to null, so a reply without them leaves callers with null
            // values.
            this.tech = null;
            this.useGem = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;

                    case 10:
                        this.researchingInfo = new TechResearchingInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.researchingInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;

                    case 0x12:
                        // A fresh Technology is assigned before ReadMessageStart is checked, so a
                        // present tag 0x12 always leaves tech non-null.
                        this.tech = new Technology();
                        if (reader.ReadMessageStart())
                        {
                            this.tech.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;

                    case 0x18:
                        this.useGem = reader.ReadBool();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.researchingInfo = null;
            this.tech = null;
            this.useGem = false;
        }
    }
    /// <summary>
    /// The attribute names GemSpeedUpResearchTechAck. The request carries only researchID as field
    /// 1.
    /// </summary>
    [ResponseType("GemSpeedUpResearchTechAck")]
    public sealed class GemSpeedUpResearchTechReq : IRequest
    {
        public int researchID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.researchID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                // Every tag except 8 is skipped. If tag 8 repeats, the last researchID read wins.
                if (num != 8)
                {
                    reader.SkipLastField();
                    continue;
                }
                this.researchID = reader.ReadInt32();
            }
        }

        public void Reset()
        {
            this.researchID = 0;
        }
    }

    /// <summary>
    /// Same layout as ResearchTechAck without useGem: errCode, researchingInfo as field 1 and tech
    /// as field 2.
    /// </summary>
    public sealed class GemSpeedUpResearchTechAck : IResponse
    {
        public int errCode { get; set; }

        public TechResearchingInfo researchingInfo { get; set; }

        public Technology tech { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.researchingInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.researchingInfo != null)
                {
                    this.researchingInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.tech != null)
            {
                writer.WriteTag(0x12);
                writer.WriteMessageStart();
                if (this.tech != null)
                {
                    this.tech.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.researchingInfo = null;
            this.tech = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        this.researchingInfo = new TechResearchingInfo();
                        // When ReadMessageStart returns false, the fresh, empty researchingInfo is
                        // kept and its Decode is not called.
                        if (!reader.ReadMessageStart())
                        {
                            break;
                        }
                        this.researchingInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                        break;

                    case 0x12:
                        this.tech = new Technology();
                        if (!reader.ReadMessageStart())
                        {
                            break;
                        }
                        this.tech.Decode(reader);
                        reader.ReadMessageEnd(false);
                        break;

                    default:
                        // errCode is read through the default branch. Every other unmatched tag is
                        // skipped.
                        if (num == 8032)
                        {
                            this.errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.researchingInfo = null;
            this.tech = null;
        }
    }
    /// <summary>
    /// The attribute names CancelResearchTechAck. The request carries only researchID, and its
    /// Decode matches GemSpeedUpResearchTechReq's.
    /// </summary>
    [ResponseType("CancelResearchTechAck")]
    public sealed class CancelResearchTechReq : IRequest
    {
        public int researchID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.researchID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                if (num != 8)
                {
                    reader.SkipLastField();
                    continue;
                }
                this.researchID = reader.ReadInt32();
            }
        }

        public void Reset()
        {
            this.researchID = 0;
        }
    }

    /// <summary>
    /// Reply with errCode and researchID, with researchID as varint field 1.
    /// </summary>
    public sealed class CancelResearchTechAck : IResponse
    {
        public int errCode { get; set; }

        public int researchID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.researchID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                // Nested ifs do the work of a switch: tag 8 sets researchID, 8032 sets errCode,
                // and anything else is skipped.
                if (num != 8)
                {
                    if (num != 8032)
                    {
                        reader.SkipLastField();
                        continue;
                    }
                    this.errCode = reader.ReadInt32();
                    continue;
                }
                this.researchID = reader.ReadInt32();
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.researchID = 0;
        }
    }
    /// <summary>
    /// The attribute names FinishResearchTechAck. The request carries only researchID and decodes
    /// like the other single-field requests above.
    /// </summary>
    [ResponseType("FinishResearchTechAck")]
    public sealed class FinishResearchTechReq : IRequest
    {
        public int researchID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.researchID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                if (num != 8)
                {
                    reader.SkipLastField();
                    continue;
                }
                this.researchID = reader.ReadInt32();
            }
        }

        public void Reset()
        {
            // Zero is the omitted default, so a reset request encodes to no bytes.
            this.researchID = 0;
        }
    }
}
