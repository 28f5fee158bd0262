/*
 * Method proxy adding return type and ParameterInfo metadata, plus an untyped Invoke whose
 * value-type arguments and result are boxed.
 */
using System;
using System.Reflection;

namespace GameCommon.Reflection
{
    public interface IProxyMethodInfo : IProxyMemberInfo
    {
        Type ReturnType { get; }
        
        ParameterInfo[] Parameters { get; }
        
        ParameterInfo ReturnParameter { get; }

        object Invoke(object target, params object[] args);
    }
}
