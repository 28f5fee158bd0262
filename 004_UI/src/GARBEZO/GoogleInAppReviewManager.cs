using Cysharp.Threading.Tasks;
using Google.Play.Review;

namespace GARBEZO
{
    /// <summary>
    /// The store's in-app review: asks the Play review plug-in for a review flow, then launches it.
    /// A failed step is logged with the plug-in's error and the game goes on.
    /// </summary>
    public sealed class GoogleInAppReviewManager : Singleton<GoogleInAppReviewManager>
    {
        private ReviewManager mReviewManager;

        public async UniTask LaunchReview()
        {
            mReviewManager ??= new ReviewManager();
            var requestFlowOperation = mReviewManager.RequestReviewFlow();
            await UniTask.WaitUntil(() => requestFlowOperation.IsDone);
            if (requestFlowOperation.Error != ReviewErrorCode.NoError)
            {
                D.I?.WarnFormat("GoogleInAppReviewManager: request review flow failed: {0}", requestFlowOperation.Error);
                return;
            }

            var launchFlowOperation = mReviewManager.LaunchReviewFlow(requestFlowOperation.GetResult());
            await UniTask.WaitUntil(() => launchFlowOperation.IsDone);
            if (launchFlowOperation.Error != ReviewErrorCode.NoError)
            {
                D.I?.WarnFormat("GoogleInAppReviewManager: launch review flow failed: {0}", launchFlowOperation.Error);
                return;
            }
            D.I?.Info("GoogleInAppReviewManager: review flow finished");
        }
    }
}
