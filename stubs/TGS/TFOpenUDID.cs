// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.TFOpenUDID, the Android device ids; empty off Android.
namespace TGS
{
    public static class TFOpenUDID
    {
        public static string GetGAID() => string.Empty;

        public static string GetAndroidID() => string.Empty;
    }
}
