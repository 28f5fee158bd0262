// Stand-in for the Google Play in-app review flow, which needs the store on a device and is
// not rebuilt here: a review launch completes at once without showing anything.
using Cysharp.Threading.Tasks;

namespace GARBEZO
{
    public sealed class GoogleInAppReviewManager : Singleton<GoogleInAppReviewManager>
    {
        public UniTask LaunchReview()
        {
            D.I?.Info("in-app review is not available here");
            return UniTask.CompletedTask;
        }
    }
}
