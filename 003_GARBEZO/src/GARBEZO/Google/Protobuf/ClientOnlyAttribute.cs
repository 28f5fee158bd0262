using System;

namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// Marks a field or config column that only the client uses.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ClientOnlyAttribute : Attribute
    {
    }
}
