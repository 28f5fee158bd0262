// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Login.Platform, the sign-in platforms; the game
// spells some of them two ways.
namespace TGS
{
    public static class Login
    {
        public enum Platform
        {
            PLATFORM_UNKNOWN = 0,
            GUEST = 1,
            Guest = GUEST,
            GOOGLE = 2,
            Google = GOOGLE,
            GOOGLE_PLAY = 3,
            GoogleSilent = 4,
            Facebook = 5,
            Apple = 6,
            TapTap = 7,
            HUAWEI_GUEST = 8,
        }
    }
}
