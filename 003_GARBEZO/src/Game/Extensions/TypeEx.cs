/*
 * Reflection helpers for Type. They walk a type's base-class chain, read OrderAttribute and
 * NameAttribute with fallbacks, and compare types by those two values. They also give a cached
 * lookup of a type's default value. DefaultValue checks a static dictionary first and calls
 * GetDefaultValue only on a miss, storing the result, so entries stay until ClearCache runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameCommon;

namespace Game.Extensions
{
    public static class TypeEx
    {
        /// <summary>
        /// Lazily yields the type itself first, then each BaseType until null. For a class the
        /// chain ends with System.Object; for an interface only the interface is yielded.
        /// </summary>
        public static IEnumerable<Type> GetTypeInheritance(this Type type)
        {
            while (type != null)
            {
                yield return type;
                type = type.BaseType;
            }
        }

        public static int Order(this Type type) { return type.GetCustomAttribute<OrderAttribute>()?.Order ?? 0; }

        public static string AliasName(this Type type)
        {
            return type.GetCustomAttribute<NameAttribute>()?.Name ?? type.Name;
        }

        /// <summary>
        /// Usable as a Comparison&lt;Type&gt;: lower Order sorts first, and ties are broken by
        /// ordinal comparison of AliasName. For example, two types with order 0 named "B" and "A"
        /// put "A" first.
        /// </summary>
        public static int TypeComparator(Type x, Type y)
        {
            int orderX = Order(x);
            int orderY = Order(y);

            if (orderX != orderY)
                return orderX - orderY;

            return String.Compare(AliasName(x), AliasName(y), StringComparison.Ordinal);
        }

        private static Dictionary<object, object> sDefaultValueCache = new Dictionary<object, object>();

        public static object DefaultValue(this Type type)
        {
            if (type is null)
                return null;

            // Null results, as for reference types, are cached too, because TryGetValue finds the
            // stored null and returns it.
            if (sDefaultValueCache.TryGetValue(type, out var value))
                return value;

            value = GetDefaultValue(type);
            sDefaultValueCache[type] = value;
            return value;
        }

        public static void ClearCache() { sDefaultValueCache.Clear(); }

        private static object GetDefaultValue(Type type)
        {
            // Enums are handled before the TypeCode switch because GetTypeCode reports an enum's
            // underlying type. Enum.ToObject returns zero boxed as the enum type itself rather
            // than as int.
            TypeInfo info = type.GetTypeInfo();
            if (info.IsEnum)
            {
                return Enum.ToObject(type, 0);
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Object:
                    // A struct gets its zero-filled instance from Activator.CreateInstance; any
                    // other type with this code gets null.
                    return info.IsValueType ? Activator.CreateInstance(type) : null;

                case TypeCode.Boolean:
                    return false;

                case TypeCode.Char:
                    return '\0';

                // Each case boxes a zero of the exact type so a caller can unbox it to that type;
                // a boxed int, for instance, would fail to unbox as long.
                case TypeCode.SByte:
                    return (sbyte)0;

                case TypeCode.Byte:
                    return (byte)0;

                case TypeCode.Int16:
                    return (short)0;

                case TypeCode.UInt16:
                    return (ushort)0;

                case TypeCode.Int32:
                    return 0;

                case TypeCode.UInt32:
                    return (uint)0;

                case TypeCode.Int64:
                    return (long)0;

                case TypeCode.UInt64:
                    return (ulong)0;

                case TypeCode.Single:
                    return (float)0;

                case TypeCode.Double:
                    return (double)0;

                case TypeCode.Decimal:
                    return (decimal)0;

                case TypeCode.DateTime:
                    return DateTime.MinValue;

                // Reached by String and DBNull, which both default to null here.
                default:
                    return null;
            }
        }
    }
}
