/*
 * Passes a progress provider and a state ID to the loading view.
 */
namespace UI
{
    public class UILoadingData : UIData
    {
        public ILoadingProgressProvider loadingProgressProvider;
        // 加载状态
        public int stateID;
    }
}
