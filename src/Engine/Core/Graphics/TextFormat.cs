/*
 * Bundles the font, size offset, style, colour, anchor and alignment settings that
 * TextField.SetTextFormat applies to its TextMesh.
 */
using UnityEngine;

namespace Engine.Core.Graphics
{
    public class TextFormat 
    { 
        public int size = 12;
        public Font font = null;
        public FontStyle style;
        public float sizeOffset = 0.0f;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public TextAnchor anchor;
        public TextAlignment alignment;

        public TextFormat() { }

        /// <summary>
        /// Shallow copy: the new format shares the same Font object, while Color and the enums are
        /// copied by value.
        /// </summary>
        public TextFormat Clone()
        {
            TextFormat format = new TextFormat();

            format.size = size;
            format.font = font;
            format.style = style;
            format.sizeOffset = sizeOffset;
            format.color = color;
            format.anchor = anchor;
            format.alignment = alignment;

            return format;
        }
    }
}
