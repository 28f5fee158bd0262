using System;

namespace GARBEZO
{
    /// <summary>
    /// Thrown when a boot or login step cannot reach or use the servers; the boot shows the
    /// network message and tries again.
    /// </summary>
    public class LoginFailedMessage : Exception
    {
        public LoginFailedMessage(string message) : base(message)
        {
        }
    }
}
