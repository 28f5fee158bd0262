namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// Marks a message that the client sends as a BI record.
    /// </summary>
    public interface IClientBI
    {
    }
}
