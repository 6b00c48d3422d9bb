/*
 * Builds a time-ordered list of begin and end transition events from a scene's frames and
 * transitions, then steps through it with its own clock. Transition 0 comes before the first
 * frame, and each later transition follows a frame, so there must be exactly one more transition
 * than frames. Transition durations are shortened to half of the shorter neighbouring frame, and
 * the shortened duration is written back to the transition. Reset rewinds the clock but keeps the
 * event list, and Initialize appends to that list without clearing it.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace SkyDiveGame.Story
{
    class Scheduler
    {
        struct ScheduleEvent
        {
            public float eventStart;
            public SchedulerActions schedulerAction;
            /// <summary>
            /// Index of the transition this event begins or ends.
            /// </summary>
            public int pair;

            public ScheduleEvent(float start, SchedulerActions schedAction, int pair)
            {
                this.eventStart = start;
                this.schedulerAction = schedAction;
                this.pair = pair;
            }
        }

        float time;
        
        float nextEventTime;
        int nextEvent;

        List<ScheduleEvent> schedEvents;

        public Scheduler()
        {
            schedEvents = new List<ScheduleEvent>();

            Reset();
        }

        public void Reset()
        {
            time = 0;
            
            nextEventTime = 0;
            nextEvent = 0;
        }

        static int CompareEventsByStartTime(ScheduleEvent x, ScheduleEvent y)
        {
            if (x.eventStart > y.eventStart) return 1;
            else if (x.eventStart < y.eventStart) return -1;
            else return 0;
        }

        public void Initialize(ref List<Frame> frameList, ref List<Transition> transitionList)
        {
            // Transition 0 begins at time 0, before the first frame.
            schedEvents.Add(new ScheduleEvent(0, SchedulerActions.BeginTransition, 0));

            int firstTransitionDuration = transitionList[0].GetDuration();
            int firstFrameDuration = frameList[0].GetDuration();
            // The shift halves with integer division: a 1000 frame and a 700 transition give a 500
            // transition.
            if(firstTransitionDuration > firstFrameDuration>>1) transitionList[0].SetDuration(firstFrameDuration>>1);

            schedEvents.Add(new ScheduleEvent(transitionList[0].GetDuration(), SchedulerActions.EndTransition, 0));

            // Runs after the two events for transition 0 are already added, so a count mismatch
            // throws with those events left in the list.
            if (transitionList.Count - frameList.Count != 1)
            {
                if (transitionList.Count - 1 > frameList.Count) throw new Exception("Too many transitions");
                else throw new Exception("Too many frames");
            }

            int frameCount = frameList.Count;
            float currentFrameStart = 0;

            // Example: frames 1000 and 800, transitions 300, 600 and 200. Transition 0 ends at
            // 300. Transition 1 is cut to min(1000,800)>>1 = 400, giving begin 600 and end 1000.
            // Transition 2 stays 200, giving begin 1200 and end 1400.
            for (int i = 0; i < frameCount; i++)
            {
                int currentFrameDuration = frameList[i].GetDuration();
                int nextTransitionDuration = transitionList[i + 1].GetDuration();
                if (i < frameCount - 1)
                {
                    int nextFrameDuration = frameList[i + 1].GetDuration();
                    int clampDuration = Math.Min(currentFrameDuration, nextFrameDuration) >> 1;
                    if (nextTransitionDuration > clampDuration)
                    {
                        nextTransitionDuration = clampDuration;
                        transitionList[i + 1].SetDuration(nextTransitionDuration);
                    }
                }
                // The last transition may use at most half of the last frame.
                else if (nextTransitionDuration > currentFrameDuration >> 1)
                {
                    nextTransitionDuration = currentFrameDuration >> 1;
                    transitionList[i + 1].SetDuration(nextTransitionDuration);
                }

                currentFrameStart += currentFrameDuration - nextTransitionDuration;

                schedEvents.Add(new ScheduleEvent(currentFrameStart, SchedulerActions.BeginTransition, i + 1));
                schedEvents.Add(new ScheduleEvent(currentFrameStart + nextTransitionDuration, SchedulerActions.EndTransition, i + 1));
            }
        }

        /// <summary>
        /// Returns None when no event is due. A due event returns its action, or a combined action
        /// if two fall due in one step.
        /// </summary>
        public SchedulerActions Update(float elapsedTime)
        {
            SchedulerActions ret = SchedulerActions.None;

            // NOTE: this cannot account for the situation where two "paired" events are directly after each other and would
            // both execute on the same time update
            if (nextEvent >= schedEvents.Count) ret = SchedulerActions.EndOfScene;
            if (time >= nextEventTime)
            {
                SchedulerActions currentEvent = schedEvents[nextEvent].schedulerAction;

                // When the due event is the last one, EndOfScene is returned in place of its
                // action and nextEvent does not advance.
                if (nextEvent + 1 < schedEvents.Count)
                {
                    nextEventTime = schedEvents[++nextEvent].eventStart;
                    ret = currentEvent;
                }
                else ret = SchedulerActions.EndOfScene;

                // If the following event is also already due, the two merge into BeginThenEnd or
                // EndThenBegin and the following one is skipped. At most two events are consumed
                // per call.
                if (nextEvent + 1 < schedEvents.Count && time >= nextEventTime)
                {
                    if (ret == SchedulerActions.BeginTransition) ret = SchedulerActions.BeginThenEnd;
                    else ret = SchedulerActions.EndThenBegin;

                    nextEventTime = schedEvents[++nextEvent].eventStart;
                }
            }
            
            // The clock advances after the check, so the first call handles the event at time 0
            // before any elapsed time is added.
            time += elapsedTime;
            return ret;
        }
    }
}
