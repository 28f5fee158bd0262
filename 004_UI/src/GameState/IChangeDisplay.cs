/*
 * Contract for a cover screen: StartAsync for a given state, and Finish.
 */
using Cysharp.Threading.Tasks;

namespace GameState
{
    /// <summary>
    /// 在切换场景时会显示一个遮挡用的画面
    /// </summary>
    public interface IChangeDisplay
    {
        UniTask StartAsync(IGState state);
        void Finish();
    }
}
