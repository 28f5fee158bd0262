namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// A reply; errCode is 0 on success.
    /// </summary>
    public interface IResponse : IMessage
    {
        int errCode { get; set; }
    }
}
