// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTaskVoid: a fire-and-forget async method whose exceptions go to UniTaskScheduler.
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        // The method already runs; its exceptions are reported by its builder.
        public void Forget()
        {
        }
    }
}
