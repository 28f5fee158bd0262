/*
 * Holds the reply to a PullExpdLogReq and converts it to and from protobuf. It carries an error
 * code and two lists of MapSceneExpdLogInfo entries. Each entry is written as its own nested
 * message, under field 1 for expdLogInfos and field 2 for unionExpdLogInfo, and an empty list
 * writes nothing. Decode empties both lists in place and appends one new entry per matching tag;
 * Reset empties them the same way.
 */
namespace alteria
{
    using System.Collections.Generic;
    using GARBEZO.Google.Protobuf;

    public sealed class PullExpdLogAck :
        IResponse, IMessage
    {
        // begin public field 
        public int errCode { get; set; }

        /// <summary>
        /// Field 1 (tag 10). Both lists share one element type and differ only by field number.
        /// </summary>
        public List<MapSceneExpdLogInfo> expdLogInfos { get; private set; } = new List<MapSceneExpdLogInfo>();

        /// <summary>
        /// Field 2 (tag 18).
        /// </summary>
        public List<MapSceneExpdLogInfo> unionExpdLogInfo { get; private set; } = new List<MapSceneExpdLogInfo>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag((1004 << 3) | 0);
                writer.WriteInt32(errCode);
            }

                // A null element is still written as an empty nested block, which Decode reads
                // back as a default-constructed entry.
                foreach (var expd_log_infos_msg in expdLogInfos)
                {
                    writer.WriteTag((1 << 3) | 2);
                    writer.WriteMessageStart();
                    if (expd_log_infos_msg != null)
                    {
                        expd_log_infos_msg.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }

                foreach (var union_expd_log_info_msg in unionExpdLogInfo)
                {
                    writer.WriteTag((2 << 3) | 2);
                    writer.WriteMessageStart();
                    if (union_expd_log_info_msg != null)
                    {
                        union_expd_log_info_msg.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            expdLogInfos.Clear();
            unionExpdLogInfo.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Cases match on the tag value, so their order here need not follow the order
                    // Encode writes.
                    case (1 << 3) | 2:
                        {
                            // Created before the block is opened and added either way, so each
                            // field 1 tag adds exactly one element.
                            var expd_log_infos_msg = new MapSceneExpdLogInfo();
                            if (reader.ReadMessageStart())
                            {
                                expd_log_infos_msg.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            expdLogInfos.Add(expd_log_infos_msg);
                        }
                        break;
                    case (2 << 3) | 2:
                        {
                            var union_expd_log_info_msg = new MapSceneExpdLogInfo();
                            if (reader.ReadMessageStart())
                            {
                                union_expd_log_info_msg.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            unionExpdLogInfo.Add(union_expd_log_info_msg);
                        }
                        break;
                    // The error code's tag is 1004 << 3 | 0 = 8032.
                    case (1004 << 3) | 0:
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

            }

        }

        /// <summary>
        /// Clears the lists in place, so any reference held to them sees them empty.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            expdLogInfos.Clear();
            unionExpdLogInfo.Clear();
        }
    }
    // end public field
}
