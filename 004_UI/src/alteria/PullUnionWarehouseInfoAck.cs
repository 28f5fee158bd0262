/*
 * Response to a union warehouse fetch, with an error code in field 1004 and a nested
 * UnionWarehouseInfo in field 1. The nested message is framed by WriteMessageStart and
 * WriteMessageEnd on encode and by ReadMessageStart and ReadMessageEnd on decode.
 * UnionWarehouseInfo reads and writes its own fields between those calls.
 */
using GARBEZO.Google.Protobuf;
using UnityEngine;

//// 拉取联盟仓库信息响应

namespace alteria
{
    public sealed class PullUnionWarehouseInfoAck : IResponse
    {

        public int errCode { get; set; }

        public UnionWarehouseInfo warehouseInfo { get; set; }

        public void Encode(CodedOutputStream writer)

        {

            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }


            // Tag 10 is field 1 with length-delimited wire type (1 << 3 | 2). A null warehouseInfo
            // writes nothing.
            if (warehouseInfo != null)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (warehouseInfo != null)
                {
                    warehouseInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

        }

        public void Decode(CodedInputStream reader)
        {

            this.errCode = 0;

            this.warehouseInfo = null;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 10u:
                        // A fresh instance is made even when ReadMessageStart returns false. In
                        // that case the instance is left undecoded and ReadMessageEnd is not
                        // called.
                        warehouseInfo = new UnionWarehouseInfo();
                        if (reader.ReadMessageStart())
                        {
                            warehouseInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 8032u:
                        errCode = reader.ReadInt32();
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
            this.warehouseInfo = null;

        }

    }

}
