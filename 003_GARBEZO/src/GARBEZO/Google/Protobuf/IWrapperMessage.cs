/*
 * Exposes a message's contents as a raw byte array through a get-only msgData property.
 */
namespace GARBEZO.Google.Protobuf
{
    public interface IWrapperMessage
    {
        byte[] msgData{get;}
    }
}
