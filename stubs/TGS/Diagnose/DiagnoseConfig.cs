// Stand-in for the TGS SDK (name service / sign-in SDK): sdktgs.Runtime.Diagnose.DiagnoseConfig, what the network
// diagnosis checks: the SDK's own servers (the name service addresses V3SDKManager was given) and named inner checks.
using System.Collections.Generic;

namespace sdktgs.Runtime.Diagnose
{
    public class DiagnoseConfig
    {
        public List<string> ServerUrls { get; } = new List<string>();
        public List<string> InnerUrlDiagnoses { get; } = new List<string>();

        public void SetTgsServerUrls()
        {
            ServerUrls.Clear();
            var info = TGS.V3SDKManager.Instance.Info;
            foreach (var address in new[] { info?.NameAddress, info?.NameAddress2, info?.NameAddress3 })
            {
                if (!string.IsNullOrEmpty(address))
                {
                    ServerUrls.Add(address);
                }
            }
        }

        public void AddInnerUrlDiagnose(string name)
        {
            InnerUrlDiagnoses.Add(name);
        }
    }
}
