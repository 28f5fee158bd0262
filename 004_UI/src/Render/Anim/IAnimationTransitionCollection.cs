/*
 * Read-only set of Animancer transitions looked up by state name, exposing the idle and move names
 * and a count.
 */
using System.Collections.Generic;
using Animancer;

namespace Render.Anim
{
    public interface IAnimationTransitionCollection
    {
        string IdleName { get; }
        string MoveName { get; }
        bool TryGetTransition(string stateName, out ITransition transition);
        IEnumerable<string> AllStateNames();
        int Count { get; }
    }
}
