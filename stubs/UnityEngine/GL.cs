// Stand-in for Unity's UnityEngine.GL (the engine is the host and is not rebuilt here; immediate-mode drawing; nothing is drawn).
using System;

namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex(Vector3 v) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
    }
}
