/*
 * Wraps arrays in a serializable object with an Items field, because Unity's JsonUtility
 * serializes objects but not bare top-level arrays. ToJson and FromJson both go through this
 * wrapper.
 */
using System;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public static class JsonHelper
    {
        public static T[] FromJson<T>(string json)
        {
            // Expects JSON of the form {"Items":[...]}, as written by the ToJson overloads below.
            var wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }

        public static string ToJson<T>(T[] array)
        {
            var wrapper = new Wrapper<T>();
            wrapper.Items = array;

            return JsonUtility.ToJson(wrapper);
        }

        public static string ToJson<T>(T[] array, bool prettyPrint)
        {
            var wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper, prettyPrint);
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }
}
