using System;

namespace GameCommon
{
    /// <summary>
    /// An object made of components (such as a player and its metas); handlers and numeric owners
    /// declared on a component type are reached through its provider.
    /// </summary>
    public interface IComponentProvider<out T>
    {
        T GetComponent(Type type);

        T GetComponent(string name);
    }
}
