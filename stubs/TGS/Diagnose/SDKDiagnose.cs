// Stand-in for the TGS SDK (name service / sign-in SDK): sdktgs.Runtime.Diagnose.SDKDiagnose, the settings of the
// network diagnosis that the customer-service pages run (the stand-in pages run none).
using System.Collections.Generic;

namespace sdktgs.Runtime.Diagnose
{
    public class SDKDiagnose
    {
        public static SDKDiagnose Instance { get; } = new SDKDiagnose();

        readonly List<Diagnose> mDiagnoses = new List<Diagnose>();
        DiagnoseConfig mConfig = new DiagnoseConfig();

        public void AddDiagnose(Diagnose diagnose)
        {
            mDiagnoses.Add(diagnose);
        }

        /// <summary>null removes them all.</summary>
        public bool RemoveDiagnose(Diagnose diagnose)
        {
            if (diagnose == null)
            {
                mDiagnoses.Clear();
                return true;
            }
            return mDiagnoses.Remove(diagnose);
        }

        public DiagnoseConfig GetConfig()
        {
            return mConfig;
        }

        public bool SetConfig(DiagnoseConfig config)
        {
            if (config == null)
            {
                return false;
            }
            mConfig = config;
            return true;
        }
    }
}
