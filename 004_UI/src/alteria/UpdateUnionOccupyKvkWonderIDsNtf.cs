/*
 * Message carrying a list of int IDs, written as one packed block under field 1 (tag 10) rather
 * than one tag per value.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;

//// 推送占领怪兽攻城ID列表

namespace alteria
{

    public sealed class UpdateUnionOccupyKvkWonderIDsNtf : IMessage
    {

        public List<int> occupyKvkWonderIDs { get; private set; } = new List<int>();

        public void Encode(CodedOutputStream writer)

        {

            // The block is written even for an empty list, which gives field 1 with no values
            // inside.
            writer.WriteTag(10u);
            writer.WriteMessageStart();

            foreach (int item in occupyKvkWonderIDs)
            {
                writer.WriteInt32(item);
            }

            writer.WriteMessageEnd();

        }

        public void Decode(CodedInputStream reader)
        {


            // Cleared first because Decode appends to the list.
            this.occupyKvkWonderIDs.Clear();


            uint num;

            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 10u)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Values are read until ReachedLimit, which ends the loop at the close of
                        // the block opened by ReadMessageStart. The IDs keep stream order.
                        while (!reader.ReachedLimit)
                        {
                            int item = reader.ReadInt32();
                            occupyKvkWonderIDs.Add(item);
                        }
                        reader.ReadMessageEnd(false);
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }


        }

        public void Reset()
        {



            this.occupyKvkWonderIDs.Clear();


        }


    }

}
