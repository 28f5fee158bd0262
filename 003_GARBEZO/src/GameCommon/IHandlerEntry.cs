using System;

namespace GameCommon
{
    /// <summary>
    /// A handler found by HandlerManager, whatever its key type.
    /// </summary>
    public interface IHandlerEntry
    {
        Type DeclaringType { get; }

        object Invoke(object target, params object[] args);
    }
}
