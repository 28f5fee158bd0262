/*
 * Typed invocation contracts for proxied methods that return a value. They mirror the action
 * forms, with TResult as the last type argument as in Func. The typed Invoke returns TResult
 * directly, so a value-type result skips the boxing that the object-returning Invoke inherited
 * from IProxyMethodInfo needs.
 */
namespace GameCommon.Reflection
{
    /// <summary>
    /// Static forms: there is no target parameter, and T appears in no Invoke signature.
    /// </summary>
    public interface IStaticProxyFuncInfo<T, TResult> : IProxyMethodInfo
    {
        TResult Invoke();
    }

    public interface IStaticProxyFuncInfo<T, P1, TResult> : IProxyMethodInfo
    {
        TResult Invoke(P1 p1);
    }

    public interface IStaticProxyFuncInfo<T, P1, P2, TResult> : IProxyMethodInfo
    {
        TResult Invoke(P1 p1, P2 p2);
    }

    public interface IStaticProxyFuncInfo<T, P1, P2, P3, P4, TResult> : IProxyMethodInfo
    {
        TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4);
    }

    public interface IStaticProxyFuncInfo<T, P1, P2, P3, P4, P5, TResult> : IProxyMethodInfo
    {
        TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5);
    }

    public interface IStaticProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, TResult> : IProxyMethodInfo
    {
        TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6);
    }

    public interface IStaticProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, P7, TResult> : IProxyMethodInfo
    {
        TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7);
    }
    
    
    /// <summary>
    /// Instance forms: a target of type T precedes the arguments, and TResult stays last among the
    /// type arguments at every arity.
    /// </summary>
    public interface IProxyFuncInfo<T, TResult> : IProxyMethodInfo
    {
        TResult Invoke(T target);
    }

    public interface IProxyFuncInfo<T, P1, TResult> : IProxyMethodInfo
    {
        TResult Invoke(T target, P1 p1);
    }

    public interface IProxyFuncInfo<T, P1, P2, P3, P4, TResult> : IProxyMethodInfo
    {
        TResult Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4);
    }

    public interface IProxyFuncInfo<T, P1, P2, P3, P4, P5, TResult> : IProxyMethodInfo
    {
        TResult Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5);
    }

    public interface IProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, TResult> : IProxyMethodInfo
    {
        TResult Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6);
    }

    public interface IProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, P7,  TResult> : IProxyMethodInfo
    {
        TResult Invoke(T target, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7);
    }
}
