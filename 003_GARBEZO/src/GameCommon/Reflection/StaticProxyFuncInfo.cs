/*
 * Wraps a public static method of T in a typed call of four to seven arguments. Each class
 * resolves a MethodInfo by name, optionally with parameter types. Its main constructor then checks
 * that the method is static, declared on T and has exactly the declared return and parameter
 * types. It keeps either the delegate passed in or one built with CreateDelegate; if building
 * fails, the error is logged and calls fall back to reflection. The typed Invoke is the fast path,
 * and the object-based override unpacks an argument array into it.
 */
using System;
using System.Reflection;
using GARBEZO;

namespace GameCommon.Reflection
{
    /// <summary>
    /// Four-argument form: P1 to P4 must equal the method's parameter types exactly, and TResult
    /// must equal its return type.
    /// </summary>
    public sealed class StaticProxyFuncInfo<T, P1, P2, P3, P4, TResult> : ProxyMethodInfo,
        IStaticProxyFuncInfo<T, P1, P2, P3, P4, TResult>
    {
        /// <summary>
        /// Null only when no delegate was supplied and CreateDelegate failed; Invoke tests it on
        /// every call.
        /// </summary>
        private Func<P1, P2, P3, P4, TResult> function;

        /// <summary>
        /// Type.GetMethod with only a name throws AmbiguousMatchException when T has overloads of
        /// that name; the constructors taking parameter types select one.
        /// </summary>
        public StaticProxyFuncInfo(string methodName) : this(typeof(T).GetMethod(methodName),
            null)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes) : this(
            typeof(T).GetMethod(methodName, parameterTypes), null)
        {
        }

        public StaticProxyFuncInfo(MethodInfo info) : this(info, null)
        {
        }

        public StaticProxyFuncInfo(string methodName, Func<P1, P2, P3, P4, TResult> function) : this(
            typeof(T).GetMethod(methodName), function)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes, Func<P1, P2, P3, P4, TResult> function) :
            this(typeof(T).GetMethod(methodName, parameterTypes), function)
        {
        }

        public StaticProxyFuncInfo(MethodInfo info, Func<P1, P2, P3, P4, TResult> function) : base(info)
        {
            if (!methodInfo.IsStatic)
            {
                throw new ArgumentException("The method isn't static!");
            }

            // Types are compared with != and no conversion is allowed. A method returning string
            // does not match TResult object, and a MethodInfo declared on a base class of T fails
            // the DeclaringType test.
            if (typeof(TResult) != methodInfo.ReturnType || typeof(T) != methodInfo.DeclaringType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            ParameterInfo[] parameterInfos = methodInfo.GetParameters();
            // The length is tested first, so the index reads that follow cannot run past the
            // array.
            if (parameterInfos.Length != 4 || typeof(P1) != parameterInfos[0].ParameterType ||
                typeof(P2) != parameterInfos[1].ParameterType || typeof(P3) != parameterInfos[2].ParameterType ||
                typeof(P4) != parameterInfos[3].ParameterType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            // A supplied delegate is kept as given and is not compared with the method; only the
            // MethodInfo was checked above.
            this.function = function ?? MakeFunc();
        }

        /// <summary>
        /// Always T, which the check above made equal to the method's declaring type.
        /// </summary>
        public override Type DeclaringType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Binds the static method to a Func of the same shape, which then calls it without
        /// reflection. A failure goes to both loggers and yields null instead of an exception,
        /// leaving Invoke on its reflection path.
        /// </summary>
        private Func<P1, P2, P3, P4, TResult> MakeFunc()
        {
            try
            {
                return (Func<P1, P2, P3, P4, TResult>)methodInfo.CreateDelegate(typeof(Func<P1, P2, P3, P4, TResult>));
            }
            catch (Exception ex)
            {
                D.I?.Error(ex.ToString(), true);
                Singleton<SdkManager>.Instance.LogException(ex);
            }

            return null;
        }

        public TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4)
        {
            if (null != function)
            {
                return function(p1, p2, p3, p4);
            }

            // Arguments are boxed into a new array on every call, and any exception thrown by the
            // method arrives wrapped in TargetInvocationException.
            return (TResult)methodInfo.Invoke(null, new object[] { p1, p2, p3, p4 });
        }

        /// <summary>
        /// target is ignored because the method is static. Each element of args is cast to its type
        /// parameter. A short array throws IndexOutOfRangeException, a wrong type throws
        /// InvalidCastException, and null for a value-type parameter throws NullReferenceException.
        /// </summary>
        public override object Invoke(object target, params object[] args)
        {
            return Invoke((P1)args[0], (P2)args[1], (P3)args[2], (P4)args[3]);
        }
    }

    /// <summary>
    /// Five-argument form; it matches the four-argument one apart from the arity checked and the
    /// delegate type.
    /// </summary>
    public sealed class StaticProxyFuncInfo<T, P1, P2, P3, P4, P5, TResult> : ProxyMethodInfo,
        IStaticProxyFuncInfo<T, P1, P2, P3, P4, P5, TResult>
    {
        private Func<P1, P2, P3, P4, P5, TResult> function;

        /// <summary>
        /// If T has overloads of this name the lookup throws; pass parameter types instead.
        /// </summary>
        public StaticProxyFuncInfo(string methodName) : this(typeof(T).GetMethod(methodName),
            null)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes) : this(
            typeof(T).GetMethod(methodName, parameterTypes), null)
        {
        }

        public StaticProxyFuncInfo(MethodInfo info) : this(info, null)
        {
        }

        public StaticProxyFuncInfo(string methodName, Func<P1, P2, P3, P4, P5, TResult> function) : this(
            typeof(T).GetMethod(methodName), function)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes,
            Func<P1, P2, P3, P4, P5, TResult> function) : this(typeof(T).GetMethod(methodName, parameterTypes),
            function)
        {
        }

        /// <summary>
        /// Instance methods are rejected before anything else, so a non-static method never reaches
        /// CreateDelegate.
        /// </summary>
        public StaticProxyFuncInfo(MethodInfo info, Func<P1, P2, P3, P4, P5, TResult> function) : base(info)
        {
            if (!methodInfo.IsStatic)
            {
                throw new ArgumentException("The method isn't static!");
            }

            if (typeof(TResult) != methodInfo.ReturnType || typeof(T) != methodInfo.DeclaringType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            ParameterInfo[] parameterInfos = methodInfo.GetParameters();
            // Needs exactly five parameters. A method with an extra optional sixth parameter still
            // fails, since defaults count as parameters here.
            if (parameterInfos.Length != 5 || typeof(P1) != parameterInfos[0].ParameterType ||
                typeof(P2) != parameterInfos[1].ParameterType || typeof(P3) != parameterInfos[2].ParameterType ||
                typeof(P4) != parameterInfos[3].ParameterType || typeof(P5) != parameterInfos[4].ParameterType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            // The delegate chosen here serves every later call; it is never rebuilt.
            this.function = function ?? MakeFunc();
        }

        public override Type DeclaringType
        {
            get { return typeof(T); }
        }

        private Func<P1, P2, P3, P4, P5, TResult> MakeFunc()
        {
            try
            {
                // CreateDelegate on a static MethodInfo produces a delegate taking exactly the
                // method's parameters, which is why no target is passed.
                return (Func<P1, P2, P3, P4, P5, TResult>)methodInfo.CreateDelegate(
                    typeof(Func<P1, P2, P3, P4, P5, TResult>));
            }
            catch (Exception ex)
            {
                D.I?.Error(ex.ToString(), true);
                Singleton<SdkManager>.Instance.LogException(ex);
            }

            return null;
        }

        public TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5)
        {
            if (null != function)
            {
                return function(p1, p2, p3, p4, p5);
            }

            // Reached only when no delegate was supplied and MakeFunc returned null.
            return (TResult)methodInfo.Invoke(null, new object[] { p1, p2, p3, p4, p5 });
        }

        /// <summary>
        /// Reads args[0] to args[4]; any further elements are ignored.
        /// </summary>
        public override object Invoke(object target, params object[] args)
        {
            return Invoke((P1)args[0], (P2)args[1], (P3)args[2], (P4)args[3], (P5)args[4]);
        }
    }

    /// <summary>
    /// Six-argument form of the same wrapper.
    /// </summary>
    public sealed class StaticProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, TResult> : ProxyMethodInfo,
        IStaticProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, TResult>
    {
        private Func<P1, P2, P3, P4, P5, P6, TResult> function;

        public StaticProxyFuncInfo(string methodName) : this(typeof(T).GetMethod(methodName),
            null)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes) : this(
            typeof(T).GetMethod(methodName, parameterTypes), null)
        {
        }

        public StaticProxyFuncInfo(MethodInfo info) : this(info, null)
        {
        }

        /// <summary>
        /// The supplied function is stored and called instead of the reflected method, but the
        /// method named here must still exist and pass the checks.
        /// </summary>
        public StaticProxyFuncInfo(string methodName, Func<P1, P2, P3, P4, P5, P6, TResult> function) : this(
            typeof(T).GetMethod(methodName), function)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes,
            Func<P1, P2, P3, P4, P5, P6, TResult> function) : this(typeof(T).GetMethod(methodName, parameterTypes),
            function)
        {
        }

        public StaticProxyFuncInfo(MethodInfo info, Func<P1, P2, P3, P4, P5, P6, TResult> function) : base(info)
        {
            if (!methodInfo.IsStatic)
            {
                throw new ArgumentException("The method isn't static!");
            }

            if (typeof(TResult) != methodInfo.ReturnType || typeof(T) != methodInfo.DeclaringType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            ParameterInfo[] parameterInfos = methodInfo.GetParameters();
            // Example: a method taking (int, int, int, int, int, long) with P6 set to int fails
            // here, because long and int are different types.
            if (parameterInfos.Length != 6 || typeof(P1) != parameterInfos[0].ParameterType ||
                typeof(P2) != parameterInfos[1].ParameterType || typeof(P3) != parameterInfos[2].ParameterType ||
                typeof(P4) != parameterInfos[3].ParameterType || typeof(P5) != parameterInfos[4].ParameterType ||
                typeof(P6) != parameterInfos[5].ParameterType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            this.function = function ?? MakeFunc();
        }

        public override Type DeclaringType
        {
            get { return typeof(T); }
        }

        private Func<P1, P2, P3, P4, P5, P6, TResult> MakeFunc()
        {
            try
            {
                return (Func<P1, P2, P3, P4, P5, P6, TResult>)methodInfo.CreateDelegate(
                    typeof(Func<P1, P2, P3, P4, P5, P6, TResult>));
            }
            catch (Exception ex)
            {
                // The failure is logged twice, through D.I when it is present and through the
                // SdkManager singleton.
                D.I?.Error(ex.ToString(), true);
                Singleton<SdkManager>.Instance.LogException(ex);
            }

            return null;
        }

        public TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6)
        {
            if (null != function)
            {
                return function(p1, p2, p3, p4, p5, p6);
            }

            return (TResult)methodInfo.Invoke(null, new object[] { p1, p2, p3, p4, p5, p6 });
        }

        public override object Invoke(object target, params object[] args)
        {
            // The casts unbox the six values before the typed Invoke runs.
            return Invoke((P1)args[0], (P2)args[1], (P3)args[2], (P4)args[3], (P5)args[4], (P6)args[5]);
        }
    }

    /// <summary>
    /// Seven-argument form.
    /// </summary>
    public sealed class StaticProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, P7, TResult> : ProxyMethodInfo,
        IStaticProxyFuncInfo<T, P1, P2, P3, P4, P5, P6, P7, TResult>
    {
        private Func<P1, P2, P3, P4, P5, P6, P7, TResult> function;

        public StaticProxyFuncInfo(string methodName) : this(typeof(T).GetMethod(methodName),
            null)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes) : this(
            typeof(T).GetMethod(methodName, parameterTypes), null)
        {
        }

        public StaticProxyFuncInfo(MethodInfo info) : this(info, null)
        {
        }

        public StaticProxyFuncInfo(string methodName, Func<P1, P2, P3, P4, P5, P6, P7, TResult> function) : this(
            typeof(T).GetMethod(methodName), function)
        {
        }

        public StaticProxyFuncInfo(string methodName, Type[] parameterTypes,
            Func<P1, P2, P3, P4, P5, P6, P7, TResult> function) : this(
            typeof(T).GetMethod(methodName, parameterTypes), function)
        {
        }

        /// <summary>
        /// Runs the same three checks in the same order: static, then return and declaring type,
        /// then the seven parameter types.
        /// </summary>
        public StaticProxyFuncInfo(MethodInfo info, Func<P1, P2, P3, P4, P5, P6, P7, TResult> function) : base(info)
        {
            if (!methodInfo.IsStatic)
            {
                throw new ArgumentException("The method isn't static!");
            }

            if (typeof(TResult) != methodInfo.ReturnType || typeof(T) != methodInfo.DeclaringType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            ParameterInfo[] parameterInfos = methodInfo.GetParameters();
            if (parameterInfos.Length != 7 || typeof(P1) != parameterInfos[0].ParameterType ||
                typeof(P2) != parameterInfos[1].ParameterType || typeof(P3) != parameterInfos[2].ParameterType ||
                typeof(P4) != parameterInfos[3].ParameterType || typeof(P5) != parameterInfos[4].ParameterType ||
                typeof(P6) != parameterInfos[5].ParameterType || typeof(P7) != parameterInfos[6].ParameterType)
            {
                throw new ArgumentException("The method types do not match!");
            }

            // A failed CreateDelegate does not stop construction; the object is still built and
            // uses reflection.
            this.function = function ?? MakeFunc();
        }

        public override Type DeclaringType
        {
            get { return typeof(T); }
        }

        private Func<P1, P2, P3, P4, P5, P6, P7, TResult> MakeFunc()
        {
            try
            {
                return (Func<P1, P2, P3, P4, P5, P6, P7, TResult>)methodInfo.CreateDelegate(
                    typeof(Func<P1, P2, P3, P4, P5, P6, P7, TResult>));
            }
            catch (Exception ex)
            {
                D.I?.Error(ex.ToString(), true);
                Singleton<SdkManager>.Instance.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// Typed entry point; callers holding values of known types avoid the boxing done by the
        /// object-based overload.
        /// </summary>
        public TResult Invoke(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7)
        {
            if (null != function)
            {
                return function(p1, p2, p3, p4, p5, p6, p7);
            }

            // Builds a new array of seven boxed values on each call along this path.
            return (TResult)methodInfo.Invoke(null, new object[] { p1, p2, p3, p4, p5, p6, p7 });
        }

        public override object Invoke(object target, params object[] args)
        {
            // Casts args[0] through args[6] in order.
            return Invoke((P1)args[0], (P2)args[1], (P3)args[2], (P4)args[3], (P5)args[4], (P6)args[5], (P7)args[6]);
        }
    }
}
