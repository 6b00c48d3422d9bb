/*
 * Plays frames from a rectangular region of a shared sprite sheet. Columns are the successive
 * frames, and rows are separate animations chosen through AnimationIndex. Update steps the column
 * once every Delay calls, forward or in reverse, looping or stopping at the end. Draw scales both
 * position and size by depth. Once OverrideFrame is called, Update, Reset and AnimationIndex stop
 * changing the frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SkyDiveGame
{
    class Animation
    {
        private int currentFrame;     //Current frame of the animation
        private int totalRows;         //Total rows
        private int totalCols;         //Total columns

        private int currentDelay;     //Frame delay; increase to slow animation
        private int totalDelay;

        private Rectangle imageArea;
        private Rectangle frameView;   //The view of the current frame

        private int frameWidth;       //Frame width
        private int frameHeight;      //Frame height

        private bool loop;
        private bool reverse;
        private bool pause;

        private Texture2D spriteSheet;

        private Vector2 center;

        private float rotation = 0.0f;
        private float scale = 1.0f;

        private bool overrideFrame = false;

        private Color color = Color.White;

        /// <summary>
        /// cols and rows must be nonzero, because they divide the region size. Integer division
        /// drops any remainder: a 250-wide region with 4 columns gives 62-pixel frames.
        /// </summary>
        public Animation(ref Texture2D spriteSheet, int cols, int rows, int delay, FullSpriteSheetDivision spriteDivision)
        {
            // Update takes the call count modulo this delay, so the delay is raised to at least 1.
            if (delay < 1)
                delay = 1;
            // Default methods
            loop = false;
            reverse = false;
            // A new animation starts paused on the first frame and does not play until Pause is
            // cleared.
            pause = true;
            // Each named division uses its fixed region on the shared sheet; any other value
            // treats the whole texture as the region.
            switch (spriteDivision)
            {
                case FullSpriteSheetDivision.Bullet:
                    imageArea = GameplayScreen.bulletArea;
                    break;
                case FullSpriteSheetDivision.Chute:
                    imageArea = GameplayScreen.chuteArea;
                    break;
                case FullSpriteSheetDivision.Cloud:
                    imageArea = GameplayScreen.cloudArea;
                    break;
                case FullSpriteSheetDivision.Explosion:
                    imageArea = GameplayScreen.explosionArea;
                    break;
                case FullSpriteSheetDivision.Missile:
                    imageArea = GameplayScreen.missileArea;
                    break;
                case FullSpriteSheetDivision.Player:
                    imageArea = GameplayScreen.playerArea;
                    break;
                case FullSpriteSheetDivision.Smoke:
                    imageArea = GameplayScreen.smokeArea;
                    break;
                case FullSpriteSheetDivision.Plane:
                    imageArea = GameplayScreen.planeArea;
                    break;
                case FullSpriteSheetDivision.HealthBar:
                    imageArea = GameplayScreen.healthArea;
                    break;
                default:
                    imageArea = new Rectangle(0, 0, spriteSheet.Width, spriteSheet.Height);
                    break;
            }

            this.spriteSheet = spriteSheet;
            frameWidth = imageArea.Width / cols;
            frameHeight = imageArea.Height / rows;

            frameView = new Rectangle(imageArea.X, imageArea.Y, frameWidth, frameHeight);

            // The origin is the frame's centre, so Rotation turns the sprite about its middle; a
            // 64×48 frame gives (32, 24).
            center.X = frameWidth >> 1;
            center.Y = frameHeight >> 1;

            // Calculate the number of columns (frames)
            totalCols = cols;
            totalRows = rows;

            currentDelay = 0;

            // Init 'totalDelay' to 'delay'
            totalDelay = delay;

            // Itinialize 'currentFrame'
            currentFrame = 0;
        }

        public void Update()
        {
            if (pause || overrideFrame)
                return;

            // The counter increases on every call that is not paused, and the frame moves only
            // when it is a multiple of totalDelay. With a delay of 3, the frame changes on the
            // 3rd, 6th and 9th calls.
            if (++currentDelay % totalDelay == 0)
            {
                // Look if the reverse mode is on, if so decrement
                // currentFrame by 1
                if (reverse)
                {
                    // In reverse, a looping animation wraps from frame 0 to the last column; a
                    // non-looping one stays at 0.
                    if (loop)
                    {
                        // If currentFrame < 0 then set it to the 
                        //last element
                        currentFrame--;

                        if (currentFrame < 0)
                            currentFrame = totalCols - 1;
                    }
                    else if (currentFrame > 0)
                        currentFrame--;

                }
                // Else, basic incrementing
                else
                {
                    // Going forward, looping wraps the last column back to 0; otherwise the
                    // animation holds on the last column.
                    if (loop)
                        currentFrame = (currentFrame + 1) % totalCols;

                    else if (currentFrame < totalCols - 1)
                        currentFrame++;
                }

                // Only the column moves here; the row stays where AnimationIndex put it.
                frameView.X = imageArea.X + (currentFrame * frameWidth);
            }
        }


        // The Draw method
        public void Draw(ref Vector2 position, ref Vector2 offset, float depth, ref SpriteBatch sb)
        {

            // Deeper layers draw smaller. With depth 0.25 and a game scale of 1, scaleDepth is
            // 0.75, so both the sprite and its screen position shrink by that factor.
            float scaleDepth = (1 - depth)*GameplayScreen.scale;

            // The position is scaled as well as the size, so a far object also sits nearer the
            // screen origin.
            Vector2 pos = (position + offset) *scaleDepth;

            sb.Draw(spriteSheet,
                pos + new Vector2(5.0f, 10.0f)* scaleDepth,
                frameView, color, rotation, center, scaleDepth * scale,
                SpriteEffects.None, depth);
        }

        public void Reset()
        {
            // Reset has no effect once the frame is overridden. It does not clear the delay
            // counter, so the next step may come sooner than a full delay.
            if (!overrideFrame)
            {
                // Set the current frame to 0 and the same
                //with currentFrame under the imageArea
                currentFrame = 0;
                frameView.X = imageArea.X;
            }
        }

        // A few properties to manipulate the 
        //way the animation plays
        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        public bool Reverse
        {
            get { return reverse; }
            set { reverse = value; }
        }

        public bool Pause
        {
            get { return pause; }
            set { pause = value; }
        }

        /// <summary>
        /// This selects a row: it rewinds to column 0 and moves the view down by value frame
        /// heights. For example, value 2 with 32-pixel frames puts the view 64 pixels below the
        /// region's top.
        /// </summary>
        public int AnimationIndex
        {
            set {
                if (!overrideFrame)
                {
                    Reset();
                    frameView.Y = imageArea.Y + (value * frameHeight);
                }
            }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Update takes the counter modulo this value, so it must be at least 1, as the constructor
        /// enforces.
        /// </summary>
        public int Delay
        {
            get { return totalDelay; }
            set { totalDelay = value; }
        }

        /// <summary>
        /// Freezes the frame where it is. Nothing shown here clears the flag.
        /// </summary>
        public void OverrideFrame()
        {
            overrideFrame = true;
        }

        public void OverrideFrame(Rectangle newView)
        {
            // Only the first override sets the view; later calls keep the frame chosen by the
            // first one.
            if (!overrideFrame)
            {
                overrideFrame = true;
                frameView = newView;
            }
        }
    }
}
