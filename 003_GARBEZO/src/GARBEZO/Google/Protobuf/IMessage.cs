namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// A message that writes and reads its own fields; Reset clears them to their defaults.
    /// </summary>
    public interface IMessage
    {
        void Encode(CodedOutputStream writer);
        void Decode(CodedInputStream reader);
        void Reset();
    }
}
