using System;

namespace GameCommon
{
    /// <summary>
    /// The position of a type (or a game-flow method) among its kind; lower runs first, and a type
    /// without it counts as 0.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public class OrderAttribute : Attribute
    {
        public int Order { get; }

        public OrderAttribute(int order)
        {
            Order = order;
        }
    }

    /// <summary>
    /// The name a scanned type is known by, in place of its class name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class NameAttribute : Attribute
    {
        public string Name { get; }

        public NameAttribute(string name)
        {
            Name = name;
        }
    }
}
