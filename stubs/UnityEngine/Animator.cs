// Stand-in for Unity's UnityEngine.Animator (the engine is the host and is not rebuilt here; plays no animation; keeps its parameters and the state asked for).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        private AnimatorStateInfo m_State;
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Fixed here; Unity gives the controller's layer count.
        /// </summary>
        public int layerCount => 1;
        public static int StringToHash(string name) => name == null ? 0 : unchecked((int)Crc32(name));
        private static uint Crc32(string s)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char ch in s)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
        private T Get<T>(int id) => m_Parameters.TryGetValue(id, out var v) && v is T t ? t : default;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetFloat(string name, float value) => m_Parameters[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Parameters[id] = value;
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);
        public void Play(string stateName) => Play(StringToHash(stateName), -1, 0f);
        public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => m_State = new AnimatorStateInfo(stateNameHash, normalizedTime);
        /// <summary>
        /// Ignores layerIndex and never advances normalizedTime, as Update does nothing; in Unity
        /// the state info moves on each frame.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_State;
        public void Rebind() { m_Parameters.Clear(); m_State = default; }
        public void Update(float deltaTime) { }
    }
}
