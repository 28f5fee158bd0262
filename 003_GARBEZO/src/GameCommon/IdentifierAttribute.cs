using System;

namespace GameCommon
{
    /// <summary>
    /// The fixed id of a screen class, by which the window manager's type table finds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class IdentifierAttribute : Attribute
    {
        public int ID { get; }

        public IdentifierAttribute(int id)
        {
            ID = id;
        }
    }
}
