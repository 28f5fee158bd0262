// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.AuthParameterKey, the sign-in settings the game sets.
namespace TGS
{
    public enum AuthParameterKey
    {
        LANGUAGE,
        Platform,
    }
}
