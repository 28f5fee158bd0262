// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.AuthEvent, an event of the sign-in service.
namespace TGS
{
    public class AuthEvent
    {
        public string Type { get; set; }
        public int EventCode { get; set; }
    }
}
