// Stand-in for Unity's MonoBehaviour and its coroutines: yield null, WaitForSeconds (scaled time), WaitForEndOfFrame and a nested coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame, phase;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield; refused (and logged) on an inactive object, as Unity does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Host.routines.Add(c);
            Host.Step(c);
            return c;
        }

        /// <summary>Stops the coroutine started with this same enumerator object.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Host.routines)
                if (c.owner == this && c.routine == routine)
                    c.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.routines)
                if (c.owner == this)
                    c.done = true;
        }
    }

    public static partial class Host
    {
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static int phase;

        internal static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.phase = phase;
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (System.Exception e) { LogException(e); }
            if (!more)
                c.done = true;
            if (c.done)
                return;
            c.wait = c.routine.Current;
            WaitForSeconds w = c.wait as WaitForSeconds;
            if (w != null)
                c.until = Time.time + w.seconds;
        }

        /// <summary>Resumes the coroutines whose wait is over: the update pass, or the end-of-frame pass.</summary>
        static void Resume(bool endOfFrame)
        {
            phase++;
            for (bool any = true; any;)
            {
                any = false;
                foreach (Coroutine c in routines.ToArray())
                    if (!c.done && c.phase != phase && Ready(c, endOfFrame))
                    {
                        Step(c);
                        any = true;
                    }
            }
            routines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            Coroutine inner = c.wait as Coroutine;
            if (inner != null)
                return inner.done;
            // Any other yielded value, such as an AsyncOperation, a CustomYieldInstruction or a
            // WaitForFixedUpdate, waits only one frame in this stub, whereas Unity waits for the
            // operation to finish, the instruction to stop waiting, or the next fixed update.
            return c.frame < Time.frameCount && (!(c.wait is WaitForSeconds) || Time.time >= c.until);
        }
    }
}
