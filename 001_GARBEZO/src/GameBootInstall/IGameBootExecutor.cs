using System.Runtime.ExceptionServices;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace GameBootInstall
{
    /// <summary>
    /// The boot steps that the updatable boot code adds to the boot object; GameBoot runs them.
    /// exceptionDispatchInfo carries an error of GameBoot's own setup, for the executor to raise
    /// once it has checked for an app update.
    /// </summary>
    public interface IGameBootExecutor
    {
        UniTask<GameBootExecuteResult> BootAsync(ExceptionDispatchInfo exceptionDispatchInfo, CancellationToken cancellationToken);
    }
}
