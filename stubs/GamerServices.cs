// Stand-in for XNA's Xbox gamer services (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have: a local sign-in, a Guide without an overlay, and a marketplace that answers
// "trial". Only the members that src/ calls are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component that ran the console's gamer services each frame; here it has nothing to run.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public abstract class Gamer
    {
        static readonly List<SignedInGamer> signedInGamers = new List<SignedInGamer>();

        /// <summary>
        /// Nobody is signed in at start; Guide.ShowSignIn adds the local gamer.
        /// </summary>
        public static ReadOnlyCollection<SignedInGamer> SignedInGamers
        {
            get { return signedInGamers.AsReadOnly(); }
        }

        internal static void SignIn(PlayerIndex playerIndex)
        {
            foreach (SignedInGamer gamer in signedInGamers)
            {
                if (gamer.PlayerIndex == playerIndex)
                    return;
            }
            signedInGamers.Add(new SignedInGamer(playerIndex));
        }
    }

    public class SignedInGamer : Gamer
    {
        PlayerIndex playerIndex;

        internal SignedInGamer(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get { return playerIndex; } }
    }

    /// <summary>
    /// Caught by src/ around Guide calls; the stand-in has no overlay, so it is never thrown.
    /// </summary>
    public class GuideAlreadyVisibleException : Exception
    {
    }

    public static class Guide
    {
        static bool simulateTrialMode = true;

        /// <summary>
        /// The stand-in has no overlay, so the guide is never in front of the game.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// The marketplace stand-in answers unpaid: the game runs as a trial unless a test's own
        /// call sets SimulateTrialMode to false.
        /// </summary>
        public static bool IsTrialMode { get { return simulateTrialMode; } }

        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        /// <summary>
        /// With no sign-in panes to show, the local gamer of controller one is signed in at once.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Gamer.SignIn(PlayerIndex.One);
        }
    }
}
