/*
 * Reply to a gacha draw, holding an error code, a nested GachaInfo message, a list of integer
 * reward IDs and a list of booleans. Encode hands the writer to GachaInfo.Encode inside a field-1
 * block when gachaInfo is non-null. It then writes the two lists as fields 2 and 3, each always
 * emitted as one length-delimited block of bare values. Decode resets everything, delegates the
 * nested block to GachaInfo.Decode, and appends list values until each block's limit.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class GachaAck: IResponse {
        /// <summary>
        ///错误码 ErrorCode
        /// </summary>
                public int errCode { get; set; }
        /// <summary>
        /// 抽卡信息
        /// </summary>
                public GachaInfo gachaInfo { get; set; }
        /// <summary>
        /// 抽卡结果索引列表
        /// </summary>
                public System.Collections.Generic.List<int> rewardIDs { get; private set; } = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Field 3 (tag 26); each bool is written bare inside one block.
        /// </summary>
        public System.Collections.Generic.List<bool> rewardNews { get; private set; } = new System.Collections.Generic.List<bool>();

        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(gachaInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(gachaInfo != null)
                {
                    gachaInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Tag 18 is field 2 with wire type 2. Both list blocks are written even when empty, so
            // a reply with no rewards still carries two empty blocks.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach(var item in rewardIDs)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach(var item in rewardNews)
            {
                writer.WriteBool(item);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            gachaInfo = null;
            rewardIDs.Clear();
            rewardNews.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 10:
                {
                    // The GachaInfo object is created before ReadMessageStart is checked. If that
                    // call returns false, gachaInfo ends up as an empty instance rather than null.
                    gachaInfo = new GachaInfo();
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    gachaInfo.Decode(reader);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 18:
                {
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    // Reads varints until the block's limit; another tag-18 block later in the
                    // input appends to the same list.
                    while(!reader.ReachedLimit)
                    {
                        var itemCache = reader.ReadInt32();
                        rewardIDs.Add(itemCache);
                    }
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 26:
                {
                    if(!reader.ReadMessageStart())
                    {
                        break;
                    }
                    while(!reader.ReachedLimit)
                    {
                        var itemCache = reader.ReadBool();
                        rewardNews.Add(itemCache);
                    }
                    reader.ReadMessageEnd(false);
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
            errCode = 0;
            gachaInfo = null;
            rewardIDs.Clear();
            rewardNews.Clear();
        }
    }
}
