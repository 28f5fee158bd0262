/*
 * Wraps a single customer dialogue configuration ID and writes it as field 1 (tag 8, varint). A
 * zero ID is not written, and Decode resets the ID to 0 before reading, so on the wire a zero ID
 * and a missing one are the same. Reset also sets it back to 0.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：顾客对话数据
    /// </summary>
    public sealed class CustomerDialogueData : IMessage
    {
        public int dialogueCfgID { get; set; } /// <summary>对话配置ID</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // dialogueCfgID
            if (dialogueCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(dialogueCfgID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // default value
            dialogueCfgID = 0;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // dialogueCfgID
                        dialogueCfgID = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Any other tag is skipped, so fields this class does not declare are
                        // passed over.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            dialogueCfgID = 0;
        }
    }
}
