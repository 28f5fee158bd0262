// Stand-in for Unity's uGUI UnityEngine.UI.VertexHelper (the engine is the host and is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>The vertices and triangle indices a Graphic builds its mesh from.</summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public VertexHelper()
        {
        }

        public void Dispose()
        {
            Clear();
        }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public int currentVertCount => m_Vertices.Count;

        public int currentIndexCount => m_Indices.Count;

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Vertices[i] = vertex;
        }

        public void AddVert(UIVertex v)
        {
            m_Vertices.Add(v);
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            var v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>Adds four vertices and the two triangles (0,1,2) and (2,3,0) of their quad.</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            var startIndex = currentVertCount;
            for (var i = 0; i < 4; i++)
                AddVert(verts[i]);
            AddTriangle(startIndex, startIndex + 1, startIndex + 2);
            AddTriangle(startIndex + 2, startIndex + 3, startIndex);
        }

        /// <summary>Adds the vertices and the indices as they are given.</summary>
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null)
                m_Vertices.AddRange(verts);
            if (indices != null)
                m_Indices.AddRange(indices);
        }

        /// <summary>Adds a triangle list: every three vertices make one triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null)
                return;
            var start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            for (var i = 0; i < verts.Count; i++)
                m_Indices.Add(start + i);
        }

        /// <summary>Writes the mesh out as a triangle list, one vertex per index.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (stream == null)
                return;
            stream.Clear();
            foreach (var index in m_Indices)
                stream.Add(m_Vertices[index]);
        }
    }
}
