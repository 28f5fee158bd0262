/*
 * Static helpers for Unity scene and UI code: a depth-first child lookup by name, hierarchy path
 * strings, byte packing of a uint, Unix seconds, debug formatting of sequences, add-if-missing for
 * components, and forwarding a pointer event to the next object under the pointer. Both path
 * helpers collect transforms leaf-first in a pooled list by following parents. They then append
 * the names root-first.
 */
using System.Buffers;
using System.IO;
using System.Linq;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using GameCommon.Pool;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GARBEZO
{
    public static class Common
    {
        /// <summary>
        /// Tries a direct Find on root first, then recurses into each child in index order,
        /// returning the first match or null. A match anywhere under child 0 therefore wins over a
        /// deeper match under child 1.
        /// </summary>
        public static Transform FindTransformInChild(Transform root, string name)
        {
            Transform t = root.Find(name);
            if (t != null)
            {
                return t;
            }

            int count = root.childCount;
            Transform destT = null;
            for (int i = 0; i < count; i++)
            {
                destT = FindTransformInChild(root.GetChild(i), name);
                if (destT!= null)
                {
                    break;
                }
            }

            return destT;
        }

        public static GameObject FindObjInChild(GameObject root, string name)
        {
            var tf = FindTransformInChild(root.transform, name);
            return tf != null ? tf.gameObject : null;
        }

        /// <summary>
        /// Overwrites the file and writes a UTF-8 byte order mark first. Invalid characters are
        /// replaced instead of throwing.
        /// </summary>
        public static void Write(string path, string content)
        {
            var encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier:true, throwOnInvalidBytes:false);
            using var writer = new StreamWriter(path, append:false, encoding);
            writer.Write(content);
        }
        
        /// <summary>
        /// Splits big-endian, with v1 as the most significant byte: 0x12345678 gives 0x12, 0x34,
        /// 0x56, 0x78.
        /// </summary>
        public static void UInt4Bit(uint v, out uint v1, out uint  v2, out uint v3, out uint v4)
        {
            v1 = (v >> 24) & 0xFF;
            v2 = (v >> 16) & 0xFF;
            v3 = (v >> 8) & 0xFF;
            v4 = v & 0xFF;
        }
		
        /// <summary>
        /// Inverse of UInt4Bit. Each input is masked to its low 8 bits first, so v1 = 0x1FF
        /// contributes only 0xFF &lt;&lt; 24.
        /// </summary>
        public static void Bit4UInt(uint v1, uint v2, uint v3, uint v4, out uint v)
        {
            v = 0U;
            v |= (v1 & 0xFF) << 24;
            v |= (v2 & 0xFF) << 16;
            v |= (v3 & 0xFF) << 8;
            v |= (v4 & 0xFF) << 0;
        }
        
        /// <summary>
        /// Path runs from the highest collected ancestor down to target. top itself is excluded,
        /// and a null top walks to the scene root. A null target, or a target equal to top, gives
        /// an empty string.
        /// </summary>
        public static string GetHierarchyPath(this Transform target, Transform top = null)
        {
            if (target == null || target == top) return string.Empty;
            using var pooledObject = ListPool<Transform>.Get(out var list);
            list.Add(target);
            // The list grows while it is iterated: each pass appends the current entry's parent.
            // The loop ends once a parent is null or equals top.
            for (int i = 0; i < list.Count; i++)
            {
                var parent = list[i].parent;
                if (parent != null && parent != top)
                {
                    list.Add(parent);
                }
            }

            using var releaser = StringBuilderCache.Acquire(out var sb);
            // The last entry is the highest ancestor. Example: Button under Panel under Canvas
            // with no top collects [Button, Panel, Canvas] and yields "Canvas/Panel/Button".
            var rootTf = list[^1];
            sb.Append(rootTf.name);
            for (int i = list.Count - 2; i >= 0; i--)
            {
                var tf = list[i];
                sb.Append("/").Append(tf.name);
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// Same walk, but it stops at the first transform, target included, that has a T component;
        /// that transform becomes the first path segment. If target has T, the result is just its
        /// name. If no transform has T, the path reaches the scene root.
        /// </summary>
        public static string GetHierarchyPath<T>(this Transform target) 
        {
            if (target == null)
            {
                return string.Empty;
            }

            using var pooledObject = ListPool<Transform>.Get(out var list);
            list.Add(target);
            for (int i = 0; i < list.Count; i++)
            {
                var tf = list[i];
                if (tf.TryGetComponent(out T _))
                {
                    break;
                }

                var parent = tf.parent;
                if (parent != null)
                {
                    list.Add(parent);
                }
            }

            using var releaser = StringBuilderCache.Acquire(out var sb);
            var rootTf = list[^1];
            sb.Append(rootTf.name);
            for (int i = list.Count - 2; i >= 0; i--)
            {
                var tf = list[i];
                sb.Append("/").Append(tf.name);
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// Whole seconds since 1970-01-01 UTC. The fraction is truncated toward zero, and earlier
        /// dates give negative values.
        /// </summary>
        public static long TotalSeconds(this DateTime dateTime)
        {
            return (long)(dateTime - new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
        
        /// <summary>
        /// Formats each element with ToString: [1, 2] becomes "[1, 2]" and an empty sequence
        /// becomes "[]".
        /// </summary>
        public static string ToDebuggingStr(this IEnumerable enumerable, string separator = ", ")
        {
            using var pooledObject = UnityEngine.Pool.ListPool<string>.Get(out var list);
            foreach (var o in enumerable)
            {
                list.Add(o.ToString());
            }
            return "[" + string.Join(separator, list) + "]";
        }
        
        /// <summary>
        /// Unity's overloaded == makes a destroyed object compare equal to null, so this covers
        /// both null references and destroyed components.
        /// </summary>
        public static bool IsDestroyed(this MonoBehaviour obj)
        {
            return obj == null || obj.gameObject == null;
        }
        
        /// <summary>
        /// 挂载一个组件，如果已经挂载过，就不再挂载。
        /// </summary>
        public static T CheckAddComponent<T>(this GameObject go) where T : Component
        {
            // Unity's implicit bool on a Component is false when it is missing or destroyed.
            if (!go.GetComponent<T>())
            {
                return go.AddComponent<T>();
            }
            return go.GetComponent<T>();
        }
        
        /// <summary>
        /// 当分析到有分发事件给Scene UI时，分发给下一层UI。
        /// </summary>
        public static void PassUIEvent<T>(PointerEventData args, ExecuteEvents.EventFunction<T> eventFunction, string skippedObjName = "") where T : IEventSystemHandler
        {
            if (EventSystem.current == null)
            {
                return;
            }

            using var pooledObject = ListPool<RaycastResult>.Get(out var list);
            EventSystem.current.RaycastAll(args, list);
            var currentGameobject = args.pointerCurrentRaycast.gameObject;
            var next = list.FindIndex(p => p.gameObject == currentGameobject) + 1;
            for (int i = next; i < list.Count; i++)
            {
                var go = list[i];
                if (go.gameObject != currentGameobject && go.gameObject.name != skippedObjName)
                {
                    ExecuteEvents.ExecuteHierarchy(go.gameObject, args, eventFunction);
                    break;
                }
            }
        }
    }
}
