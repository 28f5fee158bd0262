using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Handed to a scene load so the caller can follow it: AsyncOperation is the engine's load
    /// once it has started; AllowSceneActivation is what the load starts with, so a load begun
    /// with false holds near 0.9 until the caller lets it activate.
    /// </summary>
    public class LoadSceneWrapper
    {
        public bool AllowSceneActivation { get; }

        /// <summary>
        /// Set by the loader when the engine's load starts; null until then.
        /// </summary>
        public AsyncOperation AsyncOperation { get; set; }

        public LoadSceneWrapper(bool allowSceneActivation)
        {
            AllowSceneActivation = allowSceneActivation;
        }
    }
}
