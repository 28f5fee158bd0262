// Stand-in for Unity's UnityEngine.Screen (the engine is the host and is not rebuilt here; a screen of fixed size (UNITY_SCREEN_WIDTH / UNITY_SCREEN_HEIGHT, default 1920x1080) that SetResolution changes).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        private static int s_Width = Env("UNITY_SCREEN_WIDTH", 1920), s_Height = Env("UNITY_SCREEN_HEIGHT", 1080);
        private static int Env(string name, int fallback) => int.TryParse(Environment.GetEnvironmentVariable(name), out var v) && v > 0 ? v : fallback;
        public static int width => s_Width;
        public static int height => s_Height;
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea => new Rect(0f, 0f, s_Width, s_Height);
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }
}
