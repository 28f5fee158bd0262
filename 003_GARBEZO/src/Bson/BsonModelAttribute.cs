using System;

namespace Bson
{
    /// <summary>
    /// Marks a class or struct that is kept as BSON (player data, saved records); a marker only,
    /// the class maps come from MongoDB.Bson's conventions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class BsonModelAttribute : Attribute
    {
    }
}
