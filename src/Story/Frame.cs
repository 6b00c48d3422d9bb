/*
 * One story frame: a list of actions started one after another on a timer, then updated and drawn
 * together on every tick, with an optional stencil rectangle stored for the caller. Load must run
 * after the actions are added. It loads them and sets the flag that keeps the timer loop from
 * indexing an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame.Story
{
    class Frame
    {
        List<FrameAction> actionList;

        int duration;

        float elapsedTime;
        float nextTime;

        int nextAction;
        int drawableMin, drawableMax;
        bool outOfActions;

        bool stencilOn;
        Rectangle stencilMask;

        public Frame()
        {
            actionList = new List<FrameAction>();

            elapsedTime = 0f;
            nextAction = 0;

            // Default of 1000; the frame only stores and returns it, and Update does not read it.
            duration = 1000;
        }

        public void Load(ref ContentManager content)
        {
            foreach (FrameAction action in actionList)
                action.Load(ref content);

            if (actionList.Count == 0)
                outOfActions = true;
            else
                outOfActions = false;
        }

        public void AddAction<T>(T action) where T : FrameAction
        {
            actionList.Add(action);
        }

        public int GetDuration()
        {
            return duration;
        }

        public void SetDuration(int time)
        {
            this.duration = time;
        }

        public void SetStencilMask(Rectangle stencilMask)
        {
            stencilOn = true;
            this.stencilMask = stencilMask;
        }

        public void GetStencilMask(out Rectangle stencilMask)
        {
            stencilMask = this.stencilMask;
        }

        public bool HasStencilMask()
        {
            return stencilOn;
        }

        public void Update(float time)
        {
            elapsedTime += time;
            // nextTime starts at 0, so the first action plays on the first Update with positive
            // time and its own delay is never read. Each later delay counts from the frame's
            // start, and several actions can start in one call. Example: delays 0, 500, 200 start
            // the third together with the second once 500 is passed.
            while (!outOfActions && elapsedTime > nextTime)
            {
                actionList[nextAction++].Play();

                if (nextAction < actionList.Count)
                    nextTime = actionList[nextAction].GetDelay();
                else
                    outOfActions = true;
            }

            // Every action is updated, started or not; FrameAction only accumulates time after
            // Play.
            foreach (FrameAction action in actionList)
                action.Update(time);
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            foreach (FrameAction action in actionList)
                action.Draw(ref spriteBatch);
        }
    }
}
