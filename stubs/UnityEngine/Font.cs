// Stand-in for Unity's UnityEngine.Font (the engine is the host and is not rebuilt here; no glyphs are drawn; keeps its name and size).
using System;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        public bool dynamic => true;
        public int lineHeight => fontSize;
        public static event Action<Font> textureRebuilt;
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters) { }
    }
}
