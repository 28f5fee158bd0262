/*
 * Wraps a reflected method as a GM command whose arguments arrive as a list of strings. Create
 * checks that every parameter type has an entry in the shared static parser table and sums how
 * many strings the parameters without defaults need; it returns null if any type is unsupported.
 * ExecuteAsync walks the parameters in order and hands each parser its slice of strings, using
 * declared defaults once the strings run out. It then invokes the method and turns a direct,
 * ValueTask or Task result into an error code and message.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using GameCommon.Reflection;
using GARBEZO;


namespace GameCommon.GM
{
    public class GMMethod
    {
        private IProxyMethodInfo mMethodInfo;
        /// <summary>
        /// This is the minimum number of strings ExecuteAsync accepts, computed by CheckValid; e.g.
        /// (int, Vector3, bool = false) needs 1 + 3 = 4.
        /// </summary>
        private int mNeedArgCount;
        private ParameterInfo[] mParameterInfo;
        /// <summary>
        /// Parsers are matched by exact parameter type, so a parameter of, say, double or a derived
        /// type has no entry and the method is rejected.
        /// </summary>
        private static Dictionary<Type, GMParamParser> sParamParsers;

        static GMMethod()
        {
            sParamParsers = new Dictionary<Type, GMParamParser>
            {
                [typeof(bool)] = new BoolParser(),
                [typeof(int)] = new IntParser(),
                [typeof(long)] = new LongParser(),
                [typeof(float)] = new FloatParser(),
                [typeof(string)] = new StringParser(),
                [typeof(UnityEngine.Vector3)] = new Vec3Parser(),
                [typeof(UnityEngine.Vector2)] = new Vec2Parser(),
                [typeof(List<string>)] = new StringListParser(),
            };
        }

        /// <summary>
        /// Returns null instead of throwing when a parameter type is unsupported, so callers must
        /// check the result.
        /// </summary>
        public static GMMethod Create(string name, MethodInfo methodInfo, GMMenuType menuType, string detail)
        {
            if (!CheckValid(methodInfo, out int needArgCount))
            {
                return null;
            }
            return new GMMethod(name, methodInfo, menuType, needArgCount, detail);
        }

        private GMMethod(string name, MethodInfo methodInfo, GMMenuType menuType, int needArgCount, string detail)
        {
            Name = name;
            mMethodInfo = methodInfo.CreateProxyMethodInfo();
            MethodName = methodInfo.Name;
            mParameterInfo = methodInfo.GetParameters();
            MenuType = menuType;
            mNeedArgCount = needArgCount;
            Detail = detail;
        }

        private static bool CheckValid(MethodInfo methodInfo, out int needArgCount)
        {
            needArgCount = 0;
            var parms = methodInfo.GetParameters();
            foreach (var parm in parms)
            {
                var parmType = parm.ParameterType;
                if (sParamParsers.TryGetValue(parmType, out var parser))
                {
                    // Defaulted parameters add nothing here, since ExecuteAsync fills them from
                    // DefaultValue when no strings remain.
                    if (!parm.HasDefaultValue)
                    {
                        needArgCount += parser.NeedArgCount();
                    }
                }
                else
                {
                    D.I?.Error($"GM指令不支持参数类型: {parmType}");
                    // The whole method is rejected at the first unsupported parameter.
                    return false;
                }
            }

            return true;
        }

        public string Name { get; private set; }

        public string MethodName { get; private set; }

        public GMMenuType MenuType { get; private set; }

        public string Detail { get; private set; }

        public bool IsSubType { get; set; }

        public async Task<(ErrorCode, string)> ExecuteAsync(object comp, List<string> args)
        {
            int argNum = args.Count;
            // Only the required count is checked up front; with 4 needed and 3 given, a parameter
            // error is returned before any parsing.
            if (argNum < mNeedArgCount)
            {
                return (ErrCodeCommon.ErrCodeParamError, $"参数不足：应该传{mNeedArgCount}个，实传{argNum}个");
            }

            var callArgs = new List<object>();
            int currentArgIndex = 0;
            try
            {
                var parmCount = mParameterInfo.Length;
                for(int i = 0; i < parmCount; ++i)
                {
                    var parmInfo = mParameterInfo[i];
                    var parmType = parmInfo.ParameterType;
                    // This lookup cannot miss, because CheckValid already rejected methods with an
                    // unmapped parameter type.
                    var parer = sParamParsers[parmType];
                    // Strings are consumed left to right, so a default applies only once every
                    // string is used; a defaulted parameter placed before a required one still
                    // takes the next string.
                    if (currentArgIndex < argNum)
                    {
                        int parmNeedArgCount = parer.NeedArgCount();
                        if (parmType == typeof(List<string>))
                        {
                            // A List<string> parameter swallows all remaining strings, e.g. with
                            // args a b c at index 1 it gets [b, c], and any later parameters take
                            // DefaultValue.
                            parmNeedArgCount = argNum - currentArgIndex;
                        }
                        // GetRange throws when fewer strings remain than the parser needs, e.g. a
                        // Vector3 with two strings left. That exception, like any parse failure,
                        // becomes the traceback error below.
                        var parmArg = parer.Parse(args.GetRange(currentArgIndex, parmNeedArgCount).ToArray());
                        callArgs.Add(parmArg);
                        currentArgIndex += parmNeedArgCount;
                    }
                    else
                    {
                        callArgs.Add(parmInfo.DefaultValue);
                    }
                }
            }
            catch (Exception e)
            {
                return (ErrCodeCommon.ErrCodeTraceback, $"参数解析错误: {e}");
            }
            
            try
            {
                // Because the awaits are inside this try, exceptions from a returned task are
                // reported the same way as synchronous ones.
                var result = mMethodInfo.Invoke(comp, callArgs.ToArray());
                switch (result)
                {
                    case ValueTuple<ErrorCode, string> r:
                        return r;
                    case ValueTask<(ErrorCode e, string s)> v:
                        return await v;
                    case Task<(ErrorCode e, string s)> t:
                        return await t;
                }
                // Any other return shape is reported as an execution error carrying the value's
                // text.
                return (ErrCodeCommon.ErrCodeTraceback, $"GM指令执行错误: {result}");
            }
            catch (Exception e)
            {
                D.I?.Error($"GM指令执行错误: {e}");
                return (ErrCodeCommon.ErrCodeTraceback, $"GM指令执行错误: {e}");
            }
        }
    }

    /// <summary>
    /// Turns a fixed-size slice of command strings into one parameter value; NeedArgCount gives the
    /// slice size that ExecuteAsync cuts.
    /// </summary>
    public abstract class GMParamParser
    {
        public abstract int NeedArgCount();

        public abstract object Parse(string[] args);
    }

    public class BoolParser : GMParamParser
    {
        public override int NeedArgCount() => 1;

        /// <summary>
        /// Tries three readings in turn: bool.Parse, then an integer compared with zero, then
        /// non-blank text. For example "False" gives false, "0" false, "7" true, "abc" true and "
        /// " false.
        /// </summary>
        public override object Parse(string[] args)
        {
            bool result;
            try
            {
                result = bool.Parse(args[0]);
            }
            catch (Exception)
            {
                try
                {
                    result = int.Parse(args[0]) != 0;
                }
                catch (Exception)
                {
                    result = !args[0].Trim().Equals("");
                }
            }
            return result;
        }
    }

    public class IntParser : GMParamParser
    {
        public override int NeedArgCount() => 1;

        public override object Parse(string[] args)
        {
            return int.Parse(args[0]);
        }
    }

    public class LongParser : GMParamParser
    {
        public override int NeedArgCount() => 1;

        public override object Parse(string[] args)
        {
            return long.Parse(args[0]);
        }
    }

    public class FloatParser : GMParamParser
    {
        public override int NeedArgCount() => 1;

        public override object Parse(string[] args)
        {
            // float.Parse uses the current culture, so the decimal separator depends on machine
            // settings; the vector parsers read their components the same way.
            return float.Parse(args[0]);
        }
    }

    public class StringParser : GMParamParser
    {
        public override int NeedArgCount() => 1;

        public override object Parse(string[] args)
        {
            return args[0];
        }
    }

    public class Vec3Parser : GMParamParser
    {
        public override int NeedArgCount() => 3;

        public override object Parse(string[] args)
        {
            var x = float.Parse(args[0]);
            var y = float.Parse(args[1]);
            var z = float.Parse(args[2]);
            return new UnityEngine.Vector3(x, y, z);
        }
    }

    public class Vec2Parser : GMParamParser
    {
        public override int NeedArgCount() => 2;

        public override object Parse(string[] args)
        {
            var x = float.Parse(args[0]);
            var y = float.Parse(args[1]);
            return new UnityEngine.Vector2(x, y);
        }
    }

    public class StringListParser : GMParamParser
    {
        /// <summary>
        /// Returns zero so a trailing List&lt;string&gt; never raises the required count;
        /// ExecuteAsync sets its slice to all remaining strings instead.
        /// </summary>
        public override int NeedArgCount() => 0;

        public override object Parse(string[] args)
        {
            return new List<string>(args);
        }
    }
}
