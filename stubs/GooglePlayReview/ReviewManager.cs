// Stand-in for the Google Play In-App Review plug-in's Google.Play.Review.ReviewManager. The review flow needs the
// Play Store on a device; there is none here, so both steps finish at once with PlayStoreNotFound.
using Google.Play.Common;

namespace Google.Play.Review
{
    public class ReviewManager
    {
        public PlayAsyncOperation<PlayReviewInfo, ReviewErrorCode> RequestReviewFlow()
        {
            return new PlayAsyncOperation<PlayReviewInfo, ReviewErrorCode>(null, ReviewErrorCode.PlayStoreNotFound);
        }

        public PlayAsyncOperation<VoidResult, ReviewErrorCode> LaunchReviewFlow(PlayReviewInfo reviewInfo)
        {
            return new PlayAsyncOperation<VoidResult, ReviewErrorCode>(null, ReviewErrorCode.PlayStoreNotFound);
        }
    }
}
