using System;

namespace GameCommon
{
    /// <summary>
    /// Marks a non-public instance method as the handler of the message type that is its last
    /// parameter; a handler with two parameters takes the AsyncResponse first and answers a
    /// request. HandlerManager.ScanMsgHandler finds these and MsgDispatcher calls them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MsgHandlerAttribute : Attribute
    {
        public MsgScopeType ScopeType { get; }

        /// <summary>
        /// Only read for Client-scoped handlers.
        /// </summary>
        public bool NeedLogin { get; }

        public bool ClientCall { get; }

        public bool IgnoreDungeon { get; }

        public MsgHandlerAttribute(MsgScopeType scopeType = MsgScopeType.Server, bool needLogin = true,
            bool clientCall = true, bool ignoreDungeon = true)
        {
            ScopeType = scopeType;
            NeedLogin = needLogin;
            ClientCall = clientCall;
            IgnoreDungeon = ignoreDungeon;
        }
    }

    /// <summary>
    /// A message type whose dispatch is not written to the log.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MsgTraceIgnoreAttribute : Attribute
    {
    }
}
