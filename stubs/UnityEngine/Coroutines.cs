// Stand-in for Unity's coroutines: Coroutine and the yield instructions, resumed by EngineLoop.Frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly System.Func<bool> predicate;

        public WaitUntil(System.Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly System.Func<bool> predicate;

        public WaitWhile(System.Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = Time.realtimeAsDouble + waitTime;
                }
                if (Time.realtimeAsDouble < until)
                {
                    return true;
                }
                until = -1;
                return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            Fixed,
            EndOfFrame,
            Custom,
            Child
        }

        internal static readonly List<Coroutine> running = new List<Coroutine>();
        static long ticks;

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool finished;
        Wait wait;
        int yieldFrame;
        long yieldTick;
        double until;
        CustomYieldInstruction custom;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            while (!finished)
            {
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    Finish();
                    return;
                }
                object y = routine.Current;
                yieldFrame = EngineLoop.FrameCount;
                yieldTick = ++ticks;
                if (y is WaitForSeconds ws)
                {
                    wait = Wait.Seconds;
                    until = Time.timeAsDouble + ws.seconds;
                }
                else if (y is WaitForFixedUpdate)
                {
                    wait = Wait.Fixed;
                }
                else if (y is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                }
                else if (y is Coroutine c)
                {
                    if (c.finished)
                    {
                        continue;
                    }
                    wait = Wait.Child;
                    c.waiters.Add(this);
                }
                else if (y is CustomYieldInstruction cy)
                {
                    if (!cy.keepWaiting)
                    {
                        continue;
                    }
                    wait = Wait.Custom;
                    custom = cy;
                }
                else if (y is IEnumerator e)
                {
                    Coroutine child = owner.StartRoutine(e, null);
                    if (child == null || child.finished)
                    {
                        continue;
                    }
                    wait = Wait.Child;
                    child.waiters.Add(this);
                }
                else
                {
                    wait = Wait.Frame;
                }
                return;
            }
        }

        void Finish()
        {
            Stop();
            foreach (Coroutine w in waiters)
            {
                if (!w.finished)
                {
                    w.Step();
                }
            }
            waiters.Clear();
        }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
            running.Remove(this);
        }

        // Resumes the coroutines whose wait of the given kind is over; those that yield during the pass wait for the next one.
        internal static void Resume(Wait kind)
        {
            long start = ticks;
            foreach (Coroutine c in running.ToArray())
            {
                if (c.finished || c.yieldTick > start)
                {
                    continue;
                }
                bool due;
                switch (c.wait)
                {
                    case Wait.Frame:
                        due = kind == Wait.Frame && c.yieldFrame < EngineLoop.FrameCount;
                        break;
                    case Wait.Seconds:
                        due = kind == Wait.Frame && c.yieldFrame < EngineLoop.FrameCount && Time.timeAsDouble >= c.until;
                        break;
                    case Wait.Custom:
                        due = kind == Wait.Frame && c.yieldFrame < EngineLoop.FrameCount && !c.custom.keepWaiting;
                        break;
                    default:
                        due = c.wait == kind;
                        break;
                }
                if (due)
                {
                    c.Step();
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running.ToArray())
            {
                c.finished = true;
            }
            running.Clear();
        }
    }
}
