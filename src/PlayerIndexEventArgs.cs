#region Using Statements

using System;
using Microsoft.Xna.Framework;

#endregion

namespace SkyDiveGame
{
    /// <summary>
    /// Custom event argument which includes the index of the player who
    /// triggered the event. This is used by the MenuEntry.Selected event.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        #region Initialization

        /// <summary>
        /// Menu handlers pass this index into AddScreen so the new screen answers to the same
        /// player.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        #endregion

        #region Properties

        public PlayerIndex PlayerIndex { get { return playerIndex; } }

        #endregion

        #region Fields

        PlayerIndex playerIndex;

        #endregion
    }
}
