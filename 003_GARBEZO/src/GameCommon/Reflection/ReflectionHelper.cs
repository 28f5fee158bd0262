/*
 * Wraps reflection members in proxy objects. A method gets one non-generic MethodProxy, and a
 * property gets a PropertyProxy closed over the property's own type at run time. Every call passes
 * a null target when the member is static.
 */
using System;
using System.Reflection;

namespace GameCommon.Reflection
{
    /// <summary>
    /// Builds the proxies that the handler tables and pools call members through. Exceptions thrown
    /// by the member reach the caller unwrapped.
    /// </summary>
    public static class ReflectionHelper
    {
        public static IProxyMethodInfo CreateProxyMethodInfo(this MethodInfo methodInfo)
        {
            return new MethodProxy(methodInfo);
        }

        /// <summary>
        /// The proxy implements IProxyPropertyInfo&lt;TValue&gt; for the property's own type.
        /// </summary>
        public static IProxyPropertyInfo CreateProxyPropertyInfo(this PropertyInfo propertyInfo)
        {
            var proxyType = typeof(PropertyProxy<>).MakeGenericType(propertyInfo.PropertyType);
            // Activator passes the PropertyInfo to the proxy's one-argument constructor; the cast
            // holds because the created type is a PropertyProxy of the property's type.
            return (IProxyPropertyInfo)Activator.CreateInstance(proxyType, propertyInfo);
        }

        private sealed class MethodProxy : ProxyMethodInfo
        {
            public MethodProxy(MethodInfo info) : base(info)
            {
            }

            public override object Invoke(object target, params object[] args)
            {
                // For a static method the target is dropped, so callers may pass any object or
                // null.
                return methodInfo.Invoke(methodInfo.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        private sealed class PropertyProxy<TValue> : IProxyPropertyInfo<TValue>
        {
            private readonly PropertyInfo mPropertyInfo;

            public PropertyProxy(PropertyInfo propertyInfo)
            {
                mPropertyInfo = propertyInfo;
            }

            public Type DeclaringType => mPropertyInfo.DeclaringType;
            public string Name => mPropertyInfo.Name;
            /// <summary>
            /// A property may have only a setter, so the getter is checked first and the setter
            /// otherwise.
            /// </summary>
            public bool IsStatic => (mPropertyInfo.GetMethod ?? mPropertyInfo.SetMethod).IsStatic;
            public bool IsValueType => typeof(TValue).IsValueType;
            public Type ValueType => typeof(TValue);
            public TypeCode ValueTypeCode => Type.GetTypeCode(typeof(TValue));

            public TValue GetValue(object target)
            {
                return (TValue)mPropertyInfo.GetValue(IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }

            object IProxyPropertyInfo.GetValue(object target)
            {
                return GetValue(target);
            }

            public void SetValue(object target, TValue value)
            {
                mPropertyInfo.SetValue(IsStatic ? null : target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
            }

            public void SetValue(object target, object value)
            {
                // The object overload casts before the setter runs, so a value of another type
                // throws InvalidCastException, and null for a value-type property throws
                // NullReferenceException.
                SetValue(target, (TValue)value);
            }
        }
    }
}
