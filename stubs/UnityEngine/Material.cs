// Stand-in for Unity's UnityEngine.Material (the engine is the host and is not rebuilt here; draws nothing; keeps the properties and keywords set).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, object> m_Properties = new Dictionary<int, object>();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            m_Properties = new Dictionary<int, object>(source.m_Properties);
            m_Keywords = new HashSet<string>(source.m_Keywords);
        }
        public Shader shader { get; set; }
        /// <summary>
        /// Starts at 2000 whatever the shader; Unity gives the shader's own queue until one is set.
        /// </summary>
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        private T Get<T>(int id, T fallback) => m_Properties.TryGetValue(id, out var v) && v is T t ? t : fallback;
        // Nothing is drawn: binding a pass always works.
        public bool SetPass(int pass) => true;
        public bool GetShaderPassEnabled(string passName) => true;
        public void SetFloat(string name, float value) => m_Properties[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => m_Properties[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => Get(nameID, 0f);
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public void SetColor(string name, Color value) => m_Properties[Shader.PropertyToID(name)] = value;
        public void SetColor(int nameID, Color value) => m_Properties[nameID] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => Get(nameID, Color.white);
        public void SetVector(string name, Vector4 value) => m_Properties[Shader.PropertyToID(name)] = value;
        public void SetVector(int nameID, Vector4 value) => m_Properties[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => Get(nameID, Vector4.zero);
        public void SetTexture(string name, Texture value) => m_Properties[Shader.PropertyToID(name)] = value;
        public void SetTexture(int nameID, Texture value) => m_Properties[nameID] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => Get<Texture>(nameID, null);
        public void SetTextureOffset(string name, Vector2 value) => m_Properties[Shader.PropertyToID(name + "_ST_Offset")] = value;
        public Vector2 GetTextureOffset(string name) => Get(Shader.PropertyToID(name + "_ST_Offset"), Vector2.zero);
        public void SetTextureScale(int nameID, Vector2 value) => SetTextureScale(Shader.NameOfID(nameID), value);
        public void SetTextureScale(string name, Vector2 value) => m_Properties[Shader.PropertyToID(name + "_ST_Scale")] = value;
        public Vector2 GetTextureScale(string name) => Get(Shader.PropertyToID(name + "_ST_Scale"), Vector2.one);
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
    }
}
