// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKAuthParameterTool, the sign-in settings.
using System.Collections.Generic;

namespace TGS
{
    public static class SDKAuthParameterTool
    {
        static readonly Dictionary<AuthParameterKey, string> sValues = new Dictionary<AuthParameterKey, string>();

        public static void SetValue(AuthParameterKey key, string value)
        {
            sValues[key] = value;
        }
    }
}
