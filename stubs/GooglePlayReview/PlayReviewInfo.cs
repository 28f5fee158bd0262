// Stand-in for the Google Play In-App Review plug-in's Google.Play.Review.PlayReviewInfo: what a requested review
// flow hands to its launch (no store here gives one).
namespace Google.Play.Review
{
    public class PlayReviewInfo
    {
    }
}
