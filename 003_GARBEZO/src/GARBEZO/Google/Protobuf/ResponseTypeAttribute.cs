using System;

namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// Names the reply of a request, by its class name in the request's namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ResponseTypeAttribute : Attribute
    {
        public string ResponseType { get; }

        public ResponseTypeAttribute(string responseType)
        {
            ResponseType = responseType;
        }
    }
}
