/*
 * Response to a union donation with four parts: an error code (field 1004), a list of donation
 * records (field 1, one nested UnionDonateInfo per entry), a single donation (field 2), and a map
 * from resource IDs to amounts (field 3). The list and map belong to the instance behind private
 * setters, so Decode and Reset clear them in place instead of replacing them. Each map entry is
 * written as a small nested message with the key in field 1 and the value in field 2.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;

//// 联盟赠送资源响应

namespace alteria
{
    public sealed class UnionDonateAck : IResponse
    {

        /// <summary>
        /// Created once with the object and only cleared, never reassigned, so references that
        /// callers hold stay valid across Decode.
        /// </summary>
        public List<UnionDonateInfo> donateRecord { get; private set; } = new List<UnionDonateInfo>();

        public int errCode { get; set; }

        public UnionDonateInfo donateInfo { get; set; }

        public Dictionary<int, long> unionResInfo { get; private set; } = new Dictionary<int, long>();

        public void Encode(CodedOutputStream writer)
        {

            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }

            // Each record gets its own tag 10 and frame. A null item still writes an empty frame,
            // which decodes as a default UnionDonateInfo.
            foreach (UnionDonateInfo item in donateRecord)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }


            if (donateInfo != null)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                if (donateInfo != null)
                {
                    donateInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }


            // Tag 26 is field 3, length-delimited. Inside each entry a zero key or zero value is
            // left out and decodes back to 0.
            foreach (KeyValuePair<int, long> item2 in unionResInfo)
            {
                writer.WriteTag(26u);
                writer.WriteMessageStart();
                if (item2.Key != 0)
                {
                    writer.WriteTag(8u);
                    writer.WriteInt32(item2.Key);
                }
                if (item2.Value != 0L)
                {
                    writer.WriteTag(16u);
                    writer.WriteInt64(item2.Value);
                }
                writer.WriteMessageEnd();
            }

        }

        public void Decode(CodedInputStream reader)
        {

            this.errCode = 0;
            // Decode appends to both collections, so they must be cleared here. Without this, a
            // reused ack would pile up records and entries from earlier messages.
            this.donateRecord.Clear();
            this.donateInfo = null;
            this.unionResInfo.Clear();

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8032u:
                        {
                            errCode = reader.ReadInt32();
                        }
                        break;
                    case 10u:
                        {
                            UnionDonateInfo unionDonateInfo = null;
                            unionDonateInfo = new UnionDonateInfo();
                            if (reader.ReadMessageStart())
                            {
                                unionDonateInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            // Records are added in stream order, so the list keeps the sender's
                            // order.
                            donateRecord.Add(unionDonateInfo);
                        }
                        break;
                    case 18u:
                        donateInfo = new UnionDonateInfo();
                        if (reader.ReadMessageStart())
                        {
                            donateInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26u:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0, so an entry missing one half still yields
                            // a pair; for example, an entry with only tag 16 and value 500 becomes
                            // key 0, value 500.
                            int key = 0;
                            long value = 0L;
                            uint num2;
                            while ((num2 = reader.ReadTag()) != 0u)
                            {
                                switch (num2)
                                {
                                    case 8u:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16u:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when two entries share a
                            // key, so each resource ID can appear only once per message.
                            unionResInfo.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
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
            this.donateRecord.Clear();
            this.donateInfo = null;
            this.unionResInfo.Clear();

        }

    }

}
