using TGS;

namespace GARBEZO
{
    /// <summary>
    /// Filled in at login and read when the player signs in again; account and password only hold
    /// values for email logins.
    /// </summary>
    public class LoginUserData
    {
        public Login.Platform loginPlatform;
        public int    serverID;
        // exsit when plat is email
        public string account;
        public string password;     
    }
}
