/*
 * Maps each raw value type to its named Variable subclass, so Create returns a VariableInt for an
 * int and a plain Variable<T> for any type not in the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services.DataNode
{
    public static class VariableUtils
    {
        private static readonly Dictionary<Type, System.Type> VariableTypes;

        /// <summary>
        /// Fills the map before its first use; the 24 registrations are distinct raw types, so none
        /// of them clash.
        /// </summary>
        static VariableUtils()
        {
            VariableTypes = new Dictionary<Type, System.Type>();
            RegisterVariable<VariableType, System.Type>();
            RegisterVariable<VariableInt, int>();
            RegisterVariable<VariableFloat, float>();
            RegisterVariable<VariableString, string>();
            RegisterVariable<VariableDouble, double>();
            RegisterVariable<VariableBool, bool>();
            RegisterVariable<VariableLong, long>();
            RegisterVariable<VariableVector2, Vector2>();
            RegisterVariable<VariableVector3, Vector3>();
            RegisterVariable<VariableVector4, Vector4>();
            RegisterVariable<VariableQuaternion, Quaternion>();
            RegisterVariable<VariableColor, Color>();
            RegisterVariable<VariableTypeArray, System.Type[]>();
            RegisterVariable<VariableIntArray, int[]>();
            RegisterVariable<VariableFloatArray, float[]>();
            RegisterVariable<VariableStringArray, string[]>();
            RegisterVariable<VariableDoubleArray, double[]>();
            RegisterVariable<VariableBoolArray, bool[]>();
            RegisterVariable<VariableLongArray, long[]>();
            RegisterVariable<VariableVector2Array, Vector2[]>();
            RegisterVariable<VariableVector3Array, Vector3[]>();
            RegisterVariable<VariableVector4Array, Vector4[]>();
            RegisterVariable<VariableQuaternionArray, Quaternion[]>();
            RegisterVariable<VariableColorArray, Color[]>();
        }

        public static void RegisterVariable<T, TV>() where T:Variable<TV>, new()
        {
            // Add throws ArgumentException if TV is already registered, so each raw type maps to
            // one subclass; the new() constraint keeps the Activator call in Create valid.
            VariableTypes.Add(typeof(TV), typeof(T));
        }

        public static Variable<T> Create<T>(T value)
        {
            Variable<T> v;
            // The lookup uses the compile-time T, not the value's runtime type: Create<object>(5)
            // gives a Variable<object>, while Create(5) gives a VariableInt.
            if (VariableTypes.TryGetValue(typeof(T), out var varType))
            {
                v = (Variable<T>)Activator.CreateInstance(varType);
            }
            else
            {
                v = new Variable<T>();
            }
           
            v.Value = value;
            return v;
        }
    }
}
