// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Names.Env, the SDK's server environments.
namespace TGS.Names
{
    public enum Env
    {
        perProd,
        preProd,
        test3,
    }
}
