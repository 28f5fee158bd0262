namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// Marks a BI message that records a client event.
    /// </summary>
    public interface IClientEventBI
    {
    }
}
