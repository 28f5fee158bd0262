/*
 * Holds a list of int32 values and a list of StickerBoardInfo messages, and converts them to and
 * from protobuf wire format. Encode writes all the ints as one packed field 1 and each board as
 * its own field-2 entry, delegating the board's contents to StickerBoardInfo.Encode. Decode clears
 * both lists and rebuilds them from the stream, calling StickerBoardInfo.Decode for each entry.
 */
using UnityEngine;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PlayerHeroStickerCacheInfo : IMessage
    {
        // repeated int32 heroSticker = 1;
        public List<int> heroSticker
        {
            get;
            private set;
        } = new List<int>();

        // repeated StickerBoardInfo stickerBoardInfos = 2;
        public List<StickerBoardInfo> stickerBoardInfos
        {
            get;
            private set;
        } = new List<StickerBoardInfo>();


        public void Encode(CodedOutputStream writer)
        {
            // Tag 10 is field 1 as length-delimited data, holding the int32 values back to back.
            // It is written even when heroSticker is empty, and Decode reads that back as an empty
            // list.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var i in heroSticker)
            {
                writer.WriteInt32(i);
            }
            writer.WriteMessageEnd();
            foreach (var i in stickerBoardInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null item still produces an empty tag-18 entry. Decode turns that entry into a
                // new default StickerBoardInfo, so nulls come back as objects.
                if (i != null) i.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            heroSticker.Clear();
            stickerBoardInfos.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            if (reader.ReadMessageStart()) 
                            {
                                // Values are read until the entry's limit is reached. For example,
                                // a packed entry holding 3 and 7 appends 3, then 7.
                                while (!reader.ReachedLimit)
                                {
                                    int item_i = reader.ReadInt32();
                                    heroSticker.Add(item_i);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 18:
                        {
                            StickerBoardInfo item_i = null;
                            // The item is created before ReadMessageStart, so each tag 18 adds
                            // exactly one StickerBoardInfo, even when the start call returns
                            // false.
                            item_i = new StickerBoardInfo();
                            if (reader.ReadMessageStart())
                            {
                                item_i.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            stickerBoardInfos.Add(item_i);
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
            heroSticker.Clear();
            stickerBoardInfos.Clear();
        }
    }
}
