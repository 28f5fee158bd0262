// Stand-in for the UniTask plug-in's boxed async state machine: resumes an async method (internal to the stand-in).
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks.CompilerServices
{
    internal sealed class StateMachineBox
    {
        public IAsyncStateMachine StateMachine;

        public void MoveNext()
        {
            StateMachine.MoveNext();
        }
    }
}
