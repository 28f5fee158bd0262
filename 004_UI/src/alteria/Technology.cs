/*
 * Holds a finished research's ID and level as 32-bit varint fields 1 (tag 8) and 2 (tag 16). Zero
 * values are not written. Decode zeroes both before reading, so missing fields read as 0, and
 * Reset zeroes them without input.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：当前研究完了的
    /// </summary>
    public sealed class Technology : IMessage
    {
        public int researchID { get; set; } /// <summary>研究ID</summary>
        public int level { get; set; } /// <summary>研究等级</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // researchID
            if (researchID != 0)
            {
                // Example: researchID 12 writes tag 8 then varint 12. A level of 0 writes nothing.
                writer.WriteTag(8);
                writer.WriteInt32(researchID);
            }

            // level
            if (level != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(level);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // default value
            researchID = 0;
            level = 0;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // researchID
                        researchID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // level
                        level = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unknown tags are skipped.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            researchID = 0;
            level = 0;
        }
    }
}
