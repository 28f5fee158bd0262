// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTaskStatus.
namespace Cysharp.Threading.Tasks
{
    public enum UniTaskStatus
    {
        Pending = 0,
        Succeeded = 1,
        Faulted = 2,
        Canceled = 3
    }
}
