using System;

namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// Marks a field that is sent only to the client that owns the entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class OwnerClientAttribute : Attribute
    {
    }
}
