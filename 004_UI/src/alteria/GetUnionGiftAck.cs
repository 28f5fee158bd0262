/*
 * Carries an error code, a level, a score, optional chest info and a list of per-player gift
 * records, and writes or reads them as protobuf-style fields. Scalars are omitted when zero, and
 * the chest info is omitted when it is null. The gifts are a repeated nested message with one
 * tag-34 entry per element, so list order is kept on the wire. Decode empties the existing gifts
 * list and rebuilds it from the entries it reads.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class GetUnionGiftAck : IResponse, IMessage
    {
        public int errCode
        {
            get;set;
        }
        public int level
        {
            get;set;
        }
        public int curScore
        {
            get;set;
        }
        public UnionPlayerGiftChestInfo chestInfo
        {
            get;set;
        }
        /// <summary>
        /// The private setter and the initializer keep the list non-null. Decode and Reset clear
        /// this same instance rather than replacing it.
        /// </summary>
        public List<UnionPlayerGiftInfo> gifts
        {
            get;private set;
        } = new List<UnionPlayerGiftInfo>();
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(level != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(level);
            }
            if(curScore != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(curScore);
            }
            if(chestInfo != null)
            {
                // Tag 26 is field 3, length-delimited. The nested chest info writes its own fields
                // inside the bracket.
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if(chestInfo != null)
                {
                    chestInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(gifts != null)
            {
                // Unlike packed scalars, each gift gets its own tag and bracket, so an empty list
                // writes nothing. A null element still writes an empty bracket, which Decode reads
                // back as a default UnionPlayerGiftInfo rather than null.
                foreach (UnionPlayerGiftInfo it in gifts)
                {
                    writer.WriteTag(34);
                    writer.WriteMessageStart();
                    if(it != null)
                    {
                        it.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            level = 0;
            curScore = 0;
            chestInfo = null;
            // The list is cleared first, so decoding into a reused object replaces the old gifts
            // instead of appending to them.
            gifts.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {
                        level = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        curScore = reader.ReadInt32();
                        break;
                    }
                    case 26:
                    {
                        chestInfo = new global::alteria.UnionPlayerGiftChestInfo();
                        if(reader.ReadMessageStart())
                        {
                            chestInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 34:
                    {
                        // The element is created and added even when ReadMessageStart returns
                        // false, so every tag-34 entry in the stream yields exactly one list item.
                        global::alteria.UnionPlayerGiftInfo it = null;
                        it = new global::alteria.UnionPlayerGiftInfo();
                        if(reader.ReadMessageStart())
                        {
                            it.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        gifts.Add(it);
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            level = 0;
            curScore = 0;
            chestInfo = null;
            gifts.Clear();
        }
    }
}
