// Stand-in for Unity's UnityEngine.Font (the engine is the host and is not rebuilt here; no glyphs are drawn; keeps its name and size).
using System;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        public Material material { get; set; }
        public bool dynamic => true;
        public int lineHeight => fontSize;
        // No glyphs are rasterised here, so none is found.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { info = default; return false; }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) { info = default; return false; }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters) { }
    }
}
