/*
 * ScriptableObject asset that builds a new named StateBase instance on each call.
 */
namespace Render.FSM
{
    using UnityEngine;

    public abstract class StateCreatorBase : ScriptableObject
    {
        public abstract StateBase Create(string stateName);
    }
}
