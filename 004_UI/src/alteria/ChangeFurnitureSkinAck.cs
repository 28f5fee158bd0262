/*
 * Reply to a furniture or floor skin change. It carries the error code, the change type, the skin
 * ID, the list of affected 64-bit IDs and a flag for whether everything was changed. Scalar fields
 * are written only when non-zero or true, while the ID list is always written as one
 * length-delimited block of varints. IDs has a private setter and an initialiser, so it is never
 * replaced, only cleared and refilled.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class ChangeFurnitureSkinAck: IResponse {
        /// <summary>
        /// 错误码(ErrorCode)
        /// </summary>
                public int errCode { get; set; }
        /// <summary>
        /// 变换类型(ChangeFurnitureSkinType)
        /// </summary>
                public int changeType { get; set; }
        /// <summary>
        /// 皮肤ID
        /// </summary>
                public int skinID { get; set; }
        /// <summary>
        /// 家具或地板ID
        /// </summary>
                public System.Collections.Generic.List<long> IDs { get; private set; } = new System.Collections.Generic.List<long>();
        /// <summary>
        /// 是否全部换了
        /// </summary>
                public bool all { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(changeType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(changeType);
            }
            if(skinID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(skinID);
            }
            // Tag 26 is field 3 with wire type 2 (3 × 8 + 2). The tag and block are written even
            // when IDs is empty, and every ID goes inside one WriteMessageStart/WriteMessageEnd
            // pair with no per-element tags.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach(var item in IDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            // all is field 4 (tag 32) and is written only when true.
            if(all != false)
            {
                writer.WriteTag(32);
                writer.WriteBool(all);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            changeType = 0;
            skinID = 0;
            IDs.Clear();
            all = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 8:
                    changeType = reader.ReadInt32();
                    break;
                case 16:
                    skinID = reader.ReadInt32();
                    break;
                case 26:
                {
                    // If ReadMessageStart returns false, the block is not read and IDs keeps what
                    // it already holds.
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    // Reads 64-bit varints until the reader reports its limit and appends each
                    // one. A later tag-26 block in the same input adds to this list rather than
                    // replacing it.
                    while(!reader.ReachedLimit)
                    {
                        var itemCache = reader.ReadInt64();
                        IDs.Add(itemCache);
                    }
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 32:
                    all = reader.ReadBool();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            changeType = 0;
            skinID = 0;
            IDs.Clear();
            all = false;
        }
    }
}
