/*
 * Immutable value that pairs one line of dialogue text with a TextModuleID and a screen position.
 * Values are set only by a constructor and read back through get-only properties.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SkyDiveGame
{
    /// <summary>
    /// A default-constructed value has null Text and a zero Position, because struct fields start
    /// zeroed.
    /// </summary>
    struct DialogueStruct
    {
        // holds the state of a single block of dialogue
        private string text;
        private SkyDiveGame.Text.TextModuleID moduleID;
        private Vector2 position;

        public DialogueStruct(string text, SkyDiveGame.Text.TextModuleID moduleID)
        {
            // convenience, position defaults to vector2.zero
            this.text = text;
            this.moduleID = moduleID;
            this.position = Vector2.Zero;
        }

        public DialogueStruct(string text, SkyDiveGame.Text.TextModuleID moduleID, Vector2 position)
        {
            this.text = text;
            this.moduleID = moduleID;
            this.position = position;
        }

        public string Text
        {
            get { return text; }
        }

        public SkyDiveGame.Text.TextModuleID ModuleID
        {
            get { return moduleID; }
        }

        public Vector2 Position
        {
            get { return position; }
        }
    }
}
