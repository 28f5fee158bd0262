/*
 * Hooks around a state change: a synchronous call before exit, and a fire-and-forget, cancellable
 * call after enter.
 */
using Cysharp.Threading.Tasks;
using System.Threading;

namespace GameState
{
    /// <summary>
    /// 当GameState切换时，叫改回调告诉运行底层，当前有GameState正在切换中
    /// </summary>
    public interface IChangeGameStateListener
    {
        void OnExitBefore(IGState state);
        UniTaskVoid OnEnterAfter(IGState state, CancellationToken cancellationToken);
    }
}
