// Stand-in for the TGS SDK's chat transport: TgsMatrix.Xmpp.Client.Error, an error the chat service reports (none
// here, as there is no chat service).
namespace TgsMatrix.Xmpp.Client
{
    public class Error
    {
    }
}
