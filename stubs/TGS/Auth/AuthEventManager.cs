// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.AuthEventManager, where the game listens to the
// sign-in service's events (the stand-in raises none).
using System;

namespace TGS
{
    public static class AuthEventManager
    {
        static event Action<AuthEvent> sHandlers;

        public static void AddAuthEventHandler(Action<AuthEvent> handler)
        {
            sHandlers += handler;
        }

        public static void RemoveAuthEventHandler(Action<AuthEvent> handler)
        {
            sHandlers -= handler;
        }
    }
}
