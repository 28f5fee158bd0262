// Stand-in for the Google Play In-App Review plug-in's Google.Play.Review.ReviewErrorCode: the errors of a review
// request or launch.
namespace Google.Play.Review
{
    public enum ReviewErrorCode
    {
        NoError = 0,
        ErrorRequestingFlow = 1,
        ErrorLaunchingFlow = 2,
        PlayStoreNotFound = 3,
    }
}
