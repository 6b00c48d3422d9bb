/*
 * Holds a transition's type, duration, optional texture and elapsed time. Update accumulates
 * elapsed time, recomputes the fraction of the duration and reports true once time passes the
 * duration. The Game arguments are accepted but never stored or used.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SkyDiveGame.Story
{
    public enum TransitionType
    {
        Distortion,
        Fade,
        Wipe,
    }

    enum SceneState
    {
        UnInitialized,
        Ready,
        Running,
        Stopped,
    }

    enum SchedulerActions
    {
        BeginTransition,
        EndTransition,
        BeginThenEnd,
        EndThenBegin,
        EndOfScene,
        None,
    }
   
    class Transition
    {
        TransitionType transition;
        /// <summary>
        /// The duration is 0 until SetDuration is called, so any positive elapsed time makes the
        /// first Update return true.
        /// </summary>
        int duration;
        float time;
        float fraction;
        Texture2D transitionTexture;

        public Transition( TransitionType type, Game game)
        {            
            transition = type;
            time = 0;
        }

        public int GetDuration()
        {
            return this.duration;
        }

        public void SetDuration(int duration)
        {
            this.duration = duration;
        }


        public void SetType(TransitionType type, ref Game game)
        {
            transition = type;
        }

        public TransitionType GetTransitionType()
        {
            return this.transition;
        }

        public void SetTexture(ref Texture2D texture)
        {
            this.transitionTexture = texture;
        }

        public void GetTexture(out Texture2D texture)
        {
            texture = this.transitionTexture;
        }


        /// <summary>
        /// For example, with duration 500 and 16 per call, 31 calls reach 496 and the 32nd reaches
        /// 512, returning true. time is never reset here, so every later call also returns true.
        /// </summary>
        public bool Update(float elapsedTime)
        {
            time += elapsedTime;
            fraction = time / duration;   

            if (time > duration)
            {                
                return true;
            }

            return false;
        }
    }
}
