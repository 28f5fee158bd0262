/*
 * Message carrying one 32-bit finishTaskId in field 1 (tag 8). Encode leaves it out when it is 0.
 * Decode clears it to 0, keeps the last tag-8 value, and skips other tags.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Implements IMessage but neither IRequest nor IResponse, and carries no ResponseType
    /// attribute.
    /// </summary>
    public sealed class UnlockFunctionUnlockTaskFinishNtf : IMessage
    {
        public int finishTaskId { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.finishTaskId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.finishTaskId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.finishTaskId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 8U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.finishTaskId = reader.ReadInt32();
                }
            }
        }
        public void Reset()
        {
            this.finishTaskId = 0;
        }
    }
}
