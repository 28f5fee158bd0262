/*
 * Typed invocation contracts for proxied methods that return nothing, one interface per parameter
 * count. Each extends IProxyMethodInfo, so it keeps the object-based Invoke. It also adds a typed
 * Invoke whose arguments pass without boxing value types or building a params array.
 */
namespace GameCommon.Reflection
{
    /// <summary>
    /// Static forms: Invoke takes only the method arguments and no target, and T appears in no
    /// Invoke signature.
    /// </summary>
    public interface IStaticProxyActionInfo<T> : IProxyMethodInfo
    {
        void Invoke();
    }

    public interface IStaticProxyActionInfo<T, P1> : IProxyMethodInfo
    {
        void Invoke(P1 p1);
    }

    public interface IStaticProxyActionInfo<T, P1, P2> : IProxyMethodInfo
    {
        void Invoke(P1 p1, P2 p2);
    }

    public interface IStaticProxyActionInfo<T, P1, P2, P3, P4> : IProxyMethodInfo
    {
        void Invoke(P1 p1, P2 p2, P3 p3, P4 p4);
    }

    public interface IStaticProxyActionInfo<T, P1, P2, P3, P4, P5> : IProxyMethodInfo
    {
        void Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5);
    }

    public interface IStaticProxyActionInfo<T, P1, P2, P3, P4, P5, P6> : IProxyMethodInfo
    {
        void Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6);
    }

    public interface IStaticProxyActionInfo<T, P1, P2, P3, P4, P5, P6, P7> : IProxyMethodInfo
    {
        void Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7);
    }
    
    
    /// <summary>
    /// Instance forms: the target of type T comes first, then the arguments from P1 onward.
    /// </summary>
    public interface IProxyActionInfo<T> : IProxyMethodInfo
    {
        void Invoke(T target);
    }

    public interface IProxyActionInfo<T, P1> : IProxyMethodInfo
    {
        void Invoke(T target, P1 p1);
    }

    public interface IProxyActionInfo<T, P1, P2> : IProxyMethodInfo
    {
        void Invoke(T target, P1 p1, P2 p2);
    }

    public interface IProxyActionInfo<T, P1, P2, P3, P4> : IProxyMethodInfo
    {
        void Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4);
    }

    public interface IProxyActionInfo<T, P1, P2, P3, P4, P5> : IProxyMethodInfo
    {
        void Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5);
    }

    public interface IProxyActionInfo<T, P1, P2, P3, P4, P5, P6> : IProxyMethodInfo
    {
        void Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6);
    }

    public interface IProxyActionInfo<T, P1, P2, P3, P4, P5, P6, P7> : IProxyMethodInfo
    {
        void Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7);
    }
}
