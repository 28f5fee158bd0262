//csharp
namespace alteria
{
    /// <summary>
    /// Notification with no fields: Encode writes nothing and Decode reads and discards every field
    /// it finds, so any payload decodes to the same empty message.
    /// </summary>
    public sealed class RemoveKvkSeasonRemoveSceneNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
        }
    }
}
