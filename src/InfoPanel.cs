/*
 * Drawable game component that keeps an ordered list of line entries and a texture list;
 * SetLineData either overwrites an entry in place or appends a new one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class InfoPanel : DrawableGameComponent
    {
        private List<LineStruct> lines;
        private List<TextureStruct> textures;
        private Texture2D background;

        private Color titleColor, defaultColor;


        public InfoPanel(Game game) : base(game)
        {
            lines = new List<LineStruct>();
            textures = new List<TextureStruct>();
        }


        /// <summary>
        /// Sets the number of lines
        /// </summary>
        /// <param name="lines">Number of lines</param>
        public void SetNumberOfLines(int lines)
        {
            if (lines < 0)
            {
            }
        }

        public void SetLineData(int lineNo, LineStruct lineData)
        {
            // Any index outside 0..Count-1 appends at the end instead of landing at lineNo: with
            // three lines stored, lineNo 7 and lineNo -1 both become index 3.
            if (lineNo > lines.Count - 1 || lineNo < 0)
                lines.Add(lineData);
            else
                lines[lineNo] = lineData;
        }
    }
}
