using System;
using System.Reflection;

namespace GameCommon.Reflection
{
    /// <summary>
    /// Base of the method proxies: the identity members come from the wrapped MethodInfo, the call
    /// itself from the subclass.
    /// </summary>
    public abstract class ProxyMethodInfo : IProxyMethodInfo
    {
        protected readonly MethodInfo methodInfo;

        protected ProxyMethodInfo(MethodInfo info)
        {
            methodInfo = info ?? throw new ArgumentNullException(nameof(info));
        }

        public virtual Type DeclaringType => methodInfo.DeclaringType;

        public string Name => methodInfo.Name;

        public bool IsStatic => methodInfo.IsStatic;

        public Type ReturnType => methodInfo.ReturnType;

        public ParameterInfo[] Parameters => methodInfo.GetParameters();

        public ParameterInfo ReturnParameter => methodInfo.ReturnParameter;

        public abstract object Invoke(object target, params object[] args);

        public override string ToString()
        {
            return $"{methodInfo.DeclaringType?.Name}.{methodInfo.Name}";
        }
    }
}
