/*
 * Static holder for connection settings: the gate endpoint is read from TgsHelper on each access,
 * and the server ID and gate address list are set by other code.
 */
using GameCommon;
using System.Collections.Generic;
using System.Net;
using GARBEZO;
using TGS;
using UI;

namespace Logic
{
    public static class ServerConf
    {
        public static IPEndPoint GateEndPoint => Singleton<TgsHelper>.Instance.GateEndPoint;

        public static int GameServerID
        {
            get;
            set;
        }

        public static List<string> GateAddrList = new List<string>();

    }
}
