// Stand-in for Unity's UnityEngine.ISerializationCallbackReceiver (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
