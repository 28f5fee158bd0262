/*
 * Identity of a reflected member: its declaring Type, its name and whether it is static.
 */
using System;

namespace GameCommon.Reflection
{
    public interface IProxyMemberInfo
    {
        Type DeclaringType { get; }
        
        string Name { get; }
        
        bool IsStatic { get; }
    }
}
