using System;

namespace GameCommon
{
    /// <summary>
    /// Marks a member that is not copied along with the object that holds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CopyIgnoreAttribute : Attribute
    {
    }
}
