// Stand-in for the TGS SDK (name service / sign-in SDK): sdktgs.Runtime.Diagnose.Diagnose, one check of the
// network diagnosis that the customer-service pages run.
namespace sdktgs.Runtime.Diagnose
{
    public class Diagnose
    {
    }
}
