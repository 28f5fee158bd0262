/*
 * Holds a hero's unlocked skin IDs and optional TroopCalcNumericExtraData. The skins are written
 * as one packed block under field 1 (tag 10, length-delimited), and the extra data as a nested
 * message under field 2 (tag 18). Decode clears the list and nulls the extra data before reading,
 * and Reset does the same without input.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：点将/基础合成状态
    /// </summary>
    public sealed class HeroExtraInfo : IMessage
    {
        public System.Collections.Generic.List<int> unlockSkins { get; private set; } = new System.Collections.Generic.List<int>(); /// <summary>解锁皮肤</summary>
        public TroopCalcNumericExtraData extraData { get; set; } /// <summary>战力数据来源额外的数据</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // unlockSkins
            {
                // The skin block is written even when the list is empty, as a tag with an empty
                // bracketed body. Decoding that gives an empty list.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                System.Collections.Generic.List<int> unlockSkinsValue = unlockSkins;
                // The IDs are written back to back with no tag for each item. The reader separates
                // them by reading values until the block's limit.
                foreach (int unlockSkinsValueKey in unlockSkinsValue)
                {
                    writer.WriteInt32(unlockSkinsValueKey);
                }

                writer.WriteMessageEnd();
            }

            // extraData
            if (extraData != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (extraData != null)
                {
                    extraData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// The list is cleared, not replaced. Because the read loop only adds, several tag-10
        /// blocks in one stream are appended in order.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            unlockSkins.Clear();
            extraData = null;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        // unlockSkins
                        if (reader.ReadMessageStart())
                        {
                            // ReachedLimit becomes true once the bytes of the block opened by
                            // ReadMessageStart are used up, which ends the packed list.
                            while (!reader.ReachedLimit)
                            {
                                int unlockSkinsValue = reader.ReadInt32();
                                unlockSkins.Add(unlockSkinsValue);
                            }

                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 18:
                    {
                        // extraData
                        extraData = new();
                        // extraData is created before ReadMessageStart is checked. If that call
                        // returns false, the field holds an empty object instead of null.
                        if (reader.ReadMessageStart())
                        {
                            extraData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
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

        /// <summary>
        /// Same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            unlockSkins.Clear();
            extraData = null;
        }
    }
}
