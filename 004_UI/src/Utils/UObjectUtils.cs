/*
 * Destroys any Unity object by passing it to GameObject.Destroy.
 */
using System;
using UnityEngine;

namespace Utils
{
    public static class UObjectUtils
    {
        public static void DestroyObject(UnityEngine.Object o)
        {
            GameObject.Destroy(o);
        }
    }
}
