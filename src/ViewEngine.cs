/*
 * Splits a fixed 1920 by 1080 screen into an optional top band, an optional bottom band and a
 * middle view that shrinks to make room. It hands out a render target and viewport for each.
 * AddView creates each band at most once and adjusts the middle view. GetRenderTarget's return
 * value reports whether the requested view exists.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class ViewEngine
    {
        int topViews = 0;
        int botViews = 0;

        const int minWidth = 100;
        const int midWidth = 400;
        const int maxWidth = 600;

        View top;
        View bottom;
        View mid;
        RenderTarget2D topRT;
        RenderTarget2D botRT;
        RenderTarget2D midRT;        
        View masterView; //full window

        Viewport nullport;

        Game game;

        int width;
        int height;

        public ViewEngine(Game game)
        {
            this.game = game;
            width = 1920;
            height = 1080;

            masterView = new View(0, 0, width, height);
            mid = new View(0, 0, width, height);
            // Creating render targets needs a graphics device, so the engine must be built after
            // the game's device exists. The middle target stays full size even when the middle
            // view shrinks.
            midRT = new RenderTarget2D(game.GraphicsDevice, width, height);
            topRT = new RenderTarget2D(game.GraphicsDevice, width, minWidth);
            botRT = new RenderTarget2D(game.GraphicsDevice, width, minWidth);
            nullport = new Viewport();
        }

        public bool AddView(ViewPosition view)
        {
            switch (view)
            {                
                case ViewPosition.Top:
                    // A second request for the same band returns false and leaves the layout
                    // unchanged.
                    if (topViews == 0)
                    {
                        ++topViews;
                        top = new View(0, 0, width, minWidth);
                        // With both bands added, the middle view starts at Y 100 with a height of
                        // 880. It sits between the top band at 0 and the bottom band at 980.
                        mid.Y += minWidth;
                        mid.Height -= minWidth;
                        return true;
                    }
                    else
                        return false;
                case ViewPosition.Bottom:
                    if (botViews == 0)
                    {
                        ++botViews;                        
                        bottom = new View(0, height - minWidth, width, minWidth);
                        mid.Height -= minWidth;
                        return true;
                    }
                    else
                        return false;                
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns 1 with a filled viewport when the view exists, and 0 with an empty viewport
        /// otherwise. The render target is set even for a missing band, so callers must check the
        /// return value.
        /// </summary>
        public int GetRenderTarget(ViewPosition viewPos, out RenderTarget2D RT, out Viewport viewport)
        {
            switch (viewPos)
            {
                case ViewPosition.Top:
                        RT = topRT;
                        if (topViews > 0)
                        {
                            top.GetViewport(out viewport);
                            return 1;
                        }
                        else //size is zero or less
                        {
                            viewport = nullport;
                            return 0;
                        }                        
                case ViewPosition.Mid:
                        RT = midRT;
                        mid.GetViewport(out viewport);
                        return 1;
                case ViewPosition.Bottom:
                        RT = botRT;
                        if (botViews > 0)
                        {
                            bottom.GetViewport(out viewport);
                            return 1;
                        }
                        else //size is zero or less
                        {
                            viewport = nullport;
                            return 0;
                        }
                case ViewPosition.Master:
                        //just leave off the RT
                        RT = null;
                        masterView.GetViewport(out viewport);
                        return 1;
                default:
                        // Unknown positions return the middle target with an empty viewport and 0.
                        RT = midRT;
                        viewport = nullport;
                        return 0;                                  
            }
        }    
    }
}
