// Stand-in for Unity's UnityEngine.LineRenderer (the engine is the host and is not rebuilt here; draws nothing; keeps its points).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();
        public int positionCount
        {
            get => m_Positions.Count;
            set { while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value); }
        }
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions) { m_Positions.Clear(); m_Positions.AddRange(positions); }
        public bool loop { get; set; }
    }
}
