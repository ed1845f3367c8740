// Engine stand-in: coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity derives Coroutine, WaitForSeconds and WaitForFixedUpdate from YieldInstruction, while
    /// here they share no base class.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_WaitCount;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double m_Until;
        /// <summary>
        /// Counts the simulated unscaled time that Engine advances by 0.02 each frame, whereas
        /// Unity measures real elapsed time with Time.realtimeSinceStartup.
        /// </summary>
        public WaitForSecondsRealtime(float time) { m_Until = Engine.s_UnscaledTime + time; }
        public override bool keepWaiting { get { return Engine.s_UnscaledTime < m_Until - 1e-6; } }
    }

    internal static class Coroutines
    {
        internal enum Phase { Fixed, Update }
        internal static List<Coroutine> s_All = new List<Coroutine>();
        internal static int s_FixedSteps;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.InScene || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_All.ToArray())
                if (co.m_Owner == (object)owner && !co.m_Done && match(co)) Finish(co, false);
        }

        static void Finish(Coroutine co, bool resumeWaiters)
        {
            co.m_Done = true;
            s_All.Remove(co);
            if (!resumeWaiters) return;
            foreach (Coroutine w in s_All.ToArray())
                if (!w.m_Done && w.m_Wait == co) Step(w);
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator e = co.m_Stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co, true); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                if (y is Coroutine c && c.m_Done) continue;
                co.m_Wait = y;
                if (y is WaitForSeconds ws) co.m_WaitUntil = Engine.s_Time + ws.m_Seconds;
                if (y is WaitForFixedUpdate) co.m_WaitCount = s_FixedSteps;
                else co.m_WaitCount = Engine.s_FrameCount;
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.m_Wait;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed && s_FixedSteps > co.m_WaitCount;
            if (phase != Phase.Update) return false;
            if (w is Coroutine c) return c.m_Done;
            if (Engine.s_FrameCount <= co.m_WaitCount) return false;
            if (w is WaitForSeconds) return Engine.s_Time >= co.m_WaitUntil - 1e-6;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        internal static void RunPhase(Phase phase)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                if (!co.m_Owner || !co.m_Owner.m_GameObject.InScene) { Finish(co, false); continue; }
                if (Ready(co, phase)) Step(co);
            }
        }
    }

    internal static class Invokes
    {
        internal class Entry { public MonoBehaviour Owner; public string Method; public double Due; public float Repeat; }
        internal static List<Entry> s_All = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_All.Add(new Entry { Owner = owner, Method = method, Due = Engine.s_Time + time, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_All.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        internal static void Run()
        {
            foreach (Entry e in s_All.ToArray())
            {
                if (!s_All.Contains(e)) continue;
                if (!e.Owner) { s_All.Remove(e); continue; }
                if (Engine.s_Time < e.Due - 1e-6) continue;
                if (e.Repeat > 0) e.Due += e.Repeat;
                else s_All.Remove(e);
                Engine.Call(e.Owner, e.Method, null, false);
            }
        }
    }
}
