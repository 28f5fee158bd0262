using System.Threading;
using Cysharp.Threading.Tasks;

namespace GameBootInstall
{
    /// <summary>
    /// Added to the boot object by the game logic's entry point; the boot awaits its launch.
    /// </summary>
    public interface IGameLogicLauncher
    {
        UniTask LaunchAsync(CancellationToken cancellationToken);
    }
}
