/*
 * Defines an untyped Variable base, so holders such as DataNode can store values of any type
 * behind one reference, and a generic Variable<T> that keeps the value in a field. The named
 * subclasses add only an implicit conversion from the raw value, which allows code such as
 * VariableInt v = 5. VariableUtils maps each raw type to its subclass, so variables it creates get
 * the named type. Callers read a value through GetValue, which boxes value types, or by testing
 * for Variable<T> and reading Value.
 */
using System;

namespace Services.DataNode
{
    /// <summary>
    /// 数据变量的抽象类。
    /// </summary>
    public abstract class Variable
    {
        /// <summary>
        /// 获取数据类型。
        /// </summary>
        public abstract System.Type Type
        {
            get;
        }
        /// <summary>
        /// 返回变量中的值。
        /// </summary>
        /// <returns>变量中的值。</returns>
        public abstract object GetValue();
        
        /// <summary>
        /// 设置变量中的值。
        /// </summary>
        /// <param name="value">要设置的变量值。</param>
        public abstract void SetValue(object value);
        
        /// <summary>
        /// 清除变量。
        /// </summary>
        public abstract void Clear();
    }


    /// <summary>
    /// 泛型变量：表示类型和值类型不一样的变量
    /// </summary>
    public class Variable<T> : Variable
    {
        private T mValue;
        /// <summary>
        /// Reports the type argument T, such as typeof(int) for a VariableInt, rather than the
        /// variable's own class or the runtime type of the stored value.
        /// </summary>
        public override Type Type => typeof(T);

        /// <summary>
        /// 获取或设置变量的值。
        /// </summary>
        public T Value
        {
            get
            {
                return mValue;
            }

            set
            {
                mValue = value;
            }
        }

        /// <summary>
        /// Each call boxes a value-type T into a new object.
        /// </summary>
        public override object GetValue()
        {
            return mValue;
        }

        public override void SetValue(object value)
        {
            // The cast throws InvalidCastException for a value of another type, and
            // NullReferenceException when null is passed for a value-type T.
            mValue = (T)value;
        }

        /// <summary>
        /// 清除变量。
        /// </summary>
        public override void Clear()
        {
            // Resets to default(T): 0, false or a zero struct for value types, and null for
            // strings, arrays and other reference types.
            mValue = default;
        }
    }
    
    public class VariableType : Variable<Type>
    {
        /// <summary>
        /// Each conversion builds a new VariableType, so two assignments yield two separate
        /// variables.
        /// </summary>
        public static implicit operator VariableType(Type value)
        {
            return new VariableType{Value = value};
        }
    }
    
    public class VariableInt : Variable<int>
    {
        /// <summary>
        /// Lets code write VariableInt v = 5; the int is copied into the new variable.
        /// </summary>
        public static implicit operator VariableInt(int value)
        {
            return new VariableInt { Value = value };
        }
    }

    public class VariableFloat : Variable<float>
    {
        /// <summary>
        /// Like the other scalar conversions, creates a fresh variable holding a copy of the value.
        /// </summary>
        public static implicit operator VariableFloat(float value)
        {
            return new VariableFloat { Value = value };
        }
    }

    public class VariableString : Variable<string>
    {
        /// <summary>
        /// Converting a string variable whose value is null yields a VariableString holding null,
        /// not a null variable.
        /// </summary>
        public static implicit operator VariableString(string value)
        {
            return new VariableString { Value = value };
        }
    }

    public class VariableBool : Variable<bool>
    {
        public static implicit operator VariableBool(bool value)
        {
            return new VariableBool { Value = value };
        }
    }
    
    public class VariableDouble : Variable<double>
    {
        public static implicit operator VariableDouble(double value)
        {
            return new VariableDouble { Value = value };
        }
    }
    
    public class VariableLong : Variable<long>
    {
        public static implicit operator VariableLong(long value)
        {
            return new VariableLong { Value = value };
        }
    }

    public class VariableVector2 : Variable<UnityEngine.Vector2>
    {
        /// <summary>
        /// Vector2 is a struct, so the variable stores its own copy, and later changes to the
        /// source vector don't reach it.
        /// </summary>
        public static implicit operator VariableVector2(UnityEngine.Vector2 value)
        {
            return new VariableVector2 { Value = value };
        }
    }

    public class VariableVector3 : Variable<UnityEngine.Vector3>
    {
        public static implicit operator VariableVector3(UnityEngine.Vector3 value)
        {
            return new VariableVector3 { Value = value };
        }
    }

    public class VariableVector4 : Variable<UnityEngine.Vector4>
    {
        public static implicit operator VariableVector4(UnityEngine.Vector4 value)
        {
            return new VariableVector4 { Value = value };
        }
    }

    public class VariableQuaternion : Variable<UnityEngine.Quaternion>
    {
        public static implicit operator VariableQuaternion(UnityEngine.Quaternion value)
        {
            // The quaternion is stored as given, without any normalization.
            return new VariableQuaternion { Value = value };
        }
    }

    public class VariableColor : Variable<UnityEngine.Color>
    {
        public static implicit operator VariableColor(UnityEngine.Color value)
        {
            return new VariableColor() { Value = value };
        }
    }
    
    /// <summary>
    /// The array conversions store the reference they are given, so the variable and the caller
    /// share one array and element edits show through both.
    /// </summary>
    public class VariableTypeArray : Variable<System.Type[]>
    {
        public static implicit operator VariableTypeArray(System.Type[] value)
        {
            return new VariableTypeArray() { Value = value };
        }
    }
    
    public class VariableIntArray : Variable<int[]>
    {
        public static implicit operator VariableIntArray(int[] value)
        {
            return new VariableIntArray() { Value = value };
        }
    }
    
    public class VariableFloatArray : Variable<float[]>
    {
        public static implicit operator VariableFloatArray(float[] value)
        {
            return new VariableFloatArray() { Value = value };
        }
    }
    
    public class VariableStringArray : Variable<string[]>
    {
        public static implicit operator VariableStringArray(string[] value)
        {
            return new VariableStringArray() { Value = value };
        }
    }

    public class VariableBoolArray : Variable<bool[]>
    {
        public static implicit operator VariableBoolArray(bool[] value)
        {
            // Like the other array conversions, this shares the caller's array instead of copying
            // it.
            return new VariableBoolArray() { Value = value };
        }
    }
    
    public class VariableDoubleArray : Variable<double[]>
    {
        public static implicit operator VariableDoubleArray(double[] value)
        {
            return new VariableDoubleArray() { Value = value };
        }
    }
    
    public class VariableLongArray : Variable<long[]>
    {
        public static implicit operator VariableLongArray(long[] value)
        {
            return new VariableLongArray() { Value = value };
        }
    }
    
    public class VariableVector2Array : Variable<UnityEngine.Vector2[]>
    {
        public static implicit operator VariableVector2Array(UnityEngine.Vector2[] value)
        {
            return new VariableVector2Array() { Value = value };
        }
    }
    
    public class VariableVector3Array : Variable<UnityEngine.Vector3[]>
    {
        public static implicit operator VariableVector3Array(UnityEngine.Vector3[] value)
        {
            return new VariableVector3Array { Value = value };
        }
    }
    
    public class VariableVector4Array : Variable<UnityEngine.Vector4[]>
    {
        public static implicit operator VariableVector4Array(UnityEngine.Vector4[] value)
        {
            return new VariableVector4Array { Value = value };
        }
    }
    
    public class VariableQuaternionArray : Variable<UnityEngine.Quaternion[]>
    {
        public static implicit operator VariableQuaternionArray(UnityEngine.Quaternion[] value)
        {
            return new VariableQuaternionArray() { Value = value };
        }
    }

    public class VariableColorArray : Variable<UnityEngine.Color[]>
    {
        public static implicit operator VariableColorArray(UnityEngine.Color[] value)
        {
            // Color elements are structs, but the array itself is still shared with the caller,
            // not copied.
            return new VariableColorArray() { Value = value };
        }
    }
}
