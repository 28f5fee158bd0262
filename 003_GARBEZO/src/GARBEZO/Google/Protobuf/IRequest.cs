namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// A request; its reply type is named by the ResponseType attribute on the class.
    /// </summary>
    public interface IRequest : IMessage
    {
    }
}
