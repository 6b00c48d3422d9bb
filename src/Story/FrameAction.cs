/*
 * Base timed story action. Play and Stop toggle a draw flag, and Update accumulates time only
 * while that flag is set. Delay, length and two positions are stored for the owning Frame, and for
 * subclasses to interpolate between.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame.Story
{
    class FrameAction
    {
        protected int delay;
        protected int length;
        protected int duration;
        protected Vector2 positionOne;
        protected Vector2 positionTwo;
        /// <summary>
        /// Set by Play and cleared by Stop; it gates time accumulation here and drawing in
        /// ImageAction and AnimationAction.
        /// </summary>
        protected bool draw;
        /// <summary>
        /// Sums the values passed to Update while playing. Stop does not reset it, so playing again
        /// resumes from the stored total.
        /// </summary>
        protected float time;

        public FrameAction()
        {
            time = 0;
        }

        public virtual void Load(ref ContentManager content)
        {

        }

        public virtual void Play()
        {
            draw = true;
        }

        public virtual void Stop()
        {
            draw = false;
        }

        public virtual void Update(float elapsedTime)
        {
            if (draw)
                time += elapsedTime;
        }

        public virtual void Draw(ref SpriteBatch spriteBatch)
        {

        }

        public int GetDuration() 
        {
            return duration;
        }

        public int GetDelay()
        {
            return delay;
        }

        public void SetDelay(int delay)
        {
            this.delay = delay;
        }

        public int GetLength()
        {
            return length;
        }

        public void SetLength(int length)
        {
            this.length = length;
        }

        /// <summary>
        /// A single position sets both ends, so interpolation in subclasses keeps the action still.
        /// </summary>
        public void SetPosition(Vector2 position)
        {
            positionOne = positionTwo = position;
        }

        public void SetPosition(Vector2 begPosition, Vector2 endPosition)
        {
            positionOne = begPosition;
            positionTwo = endPosition;
        }

        public Vector2 GetPositionOne()
        {
            return positionOne;
        }

        public Vector2 GetPositionTwo()
        {
            return positionTwo;
        }
    }
}
