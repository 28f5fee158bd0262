/*
 * Test driver that owns one static AOIManager, built with 3000, 3000 and the zero vector in Awake
 * and destroyed in OnDestroy. Run enters a radius-100 proxy at the origin, then enters a radius-80
 * proxy at x=100, takes it out again and prints the manager's node info.
 */
using UnityEngine;

namespace MapCommon.AOI
{
    public class AOITestManager : Singleton<AOITestManager>
    {
        private static AOIManager sAOIManager;
        private static long sIDGen;

        protected override void Awake()
        {
            sAOIManager = new AOIManager(3000, 3000, new Vector3(0, 0, 0));
        }

        protected override void OnDestroy()
        {
            if (sAOIManager != null)
            {
                sAOIManager.Destroy();
                sAOIManager = null;
            }
        }

        public void Run()
        {
            TestEnterAndLeave();
        }

        private void TestEnterAndLeave()
        {
            var proxy1 = CreateProxy(2);
            proxy1.SetAOIRadius(100, 2);
            proxy1.Enter(new Vector3(0, 0, 0));

            var proxy2 = CreateProxy(2);
            proxy2.SetAOIRadius(80, 2);
            // At x=100 this proxy lies exactly on the first one's inclusive radius-100 bound,
            // while the first lies outside this one's radius of 80.
            proxy2.Enter(new Vector3(100, 0, 0));
            proxy2.Leave();
            PrintDebugInfo();
        }

        private AOIProxy CreateProxy(ulong tag)
        {
            // IDs start at 1 and also serve as PlayerID.
            sIDGen += 1;
            var proxy = sAOIManager.AddProxy(sIDGen);
            proxy.AOITag = tag;
            proxy.PlayerID = sIDGen;
            return proxy;
        }

        private void PrintDebugInfo()
        {
            sAOIManager?.PrintNodeInfo();
        }
    }
}
