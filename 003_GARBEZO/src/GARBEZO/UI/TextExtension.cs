/*
 * Adds up the glyph advances of a string in a Text component's font, size and style, giving its
 * unwrapped width in font pixels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public static class TextExtension
    {
        public static int GetTextLength(this Text textComponent, string text)
        {
            int totalLength = 0;

            Font myFont = textComponent.font;
            // Characters are requested first so that GetCharacterInfo finds glyph data at this
            // size and style.
            myFont.RequestCharactersInTexture(text, textComponent.fontSize, textComponent.fontStyle);

            char[] array = text.ToCharArray();
            foreach (char t in array)
            {
                CharacterInfo characterInfo;
                myFont.GetCharacterInfo(t, out characterInfo, textComponent.fontSize, textComponent.fontStyle);
                // Example: advances of 10, 12 and 10 add up to 32.
                totalLength += characterInfo.advance;
            }

            return totalLength;
        }
    }
}
