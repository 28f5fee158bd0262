/*
 * Stores typed values in one flat dictionary keyed by name, using the full name of T when no name
 * is given, and wraps each value through VariableUtils.Create.
 */
using System.Collections.Generic;

namespace Services.DataNode
{
    /// <summary>
    /// 数据变量集合类。
    /// </summary>
    public class Variables
    {
        private readonly Dictionary<string, Variable> Vars = new Dictionary<string, Variable>();
        public void SetData<T>(T data)
        {
            var name = typeof(T).FullName;
            SetData(name, data);
        }

        public void SetData<T>(string name, T data)
        {
            // A stored variable of another type is replaced, so SetData("hp", 3) followed by
            // SetData("hp", 3f) leaves only the float.
            Vars.TryGetValue(name, out var var);
            if (var is Variable<T> v)
            {
                v.Value = data;
                return;
            }

            Vars[name] = VariableUtils.Create(data);
        }

        public T GetData<T>(T defaultValue = default)
        {
            var name = typeof(T).FullName;
            return GetData(name, defaultValue);
        }
        
        public T GetData<T>(string name, T defaultValue = default)
        {
            // A missing name and a type mismatch both return defaultValue; TryGetData lets callers
            // tell these cases apart.
            Vars.TryGetValue(name, out var variable);
            if (variable is Variable<T> v)
            {
                return v.Value;
            }
            return  defaultValue;
        }

        /// <summary>
        /// 获取数据。
        /// </summary>
        /// <typeparam name="T">数据类型。</typeparam>
        /// <param name="data">数据。</param>
        public bool TryGetData<T>(string name, out T data)
        {
            Vars.TryGetValue(name, out var variable);
            if (variable is Variable<T> v)
            {
                data = v.Value;
                return true;
            }

            data = default;
            return false;
        }
    }
}
