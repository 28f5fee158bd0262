/*
 * Untyped get/set access to a reflected property; the value type is also given as a TypeCode for
 * switching.
 */
using System;

namespace GameCommon.Reflection
{
    public interface IProxyPropertyInfo : IProxyMemberInfo
    {
        bool IsValueType { get; }
        
        Type ValueType { get; }

        TypeCode ValueTypeCode { get; }
        
        object GetValue(object target);

        void SetValue(object target, object value);
    }
    
    /// <summary>
    /// new hides the object GetValue with a TValue one, while SetValue(TValue) is an added overload
    /// beside the object one.
    /// </summary>
    public interface IProxyPropertyInfo<TValue> : IProxyPropertyInfo
    {
        new TValue GetValue(object target);

        void SetValue(object target, TValue value);
    }
}
