// Stands in for Unity's coroutines (Coroutine, WaitForSeconds): routines of a MonoBehaviour resumed
// by EngineLoop each frame after Update, on simulated time; they stop when their object is
// deactivated or destroyed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Waits that many seconds of simulated time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running routine: yielding a WaitForSeconds waits its time, anything else (null) a frame.</summary>
    public sealed class Coroutine
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int resumeFrame;
        private float resumeTime;
        private bool done;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.ArgumentNullException(nameof(routine));
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        // Stops the owner's coroutines running that routine, or all of them when routine is null.
        internal static void Stop(Behaviour owner, IEnumerator routine)
        {
            foreach (var c in running)
            {
                if (ReferenceEquals(c.owner, owner) && (routine == null || c.routine == routine))
                {
                    c.done = true;
                }
            }
        }

        internal static void StopAll()
        {
            foreach (var c in running)
            {
                c.done = true;
            }
            running.Clear();
        }

        // Resumes every routine whose wait is over (those started this frame wait for the next).
        internal static void RunFrame()
        {
            foreach (var c in running.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                if (!c.done && Time.frameCount >= c.resumeFrame && Time.time + 1e-4f >= c.resumeTime)
                {
                    c.Advance();
                }
            }
            running.RemoveAll(c => c.done);
        }

        private void Advance()
        {
            try
            {
                var more = routine.MoveNext();
                done = done || !more;
            }
            catch (System.Exception e)
            {
                // As in Unity, an exception ends the coroutine and is logged.
                EngineLoop.LogException(e);
                done = true;
            }
            resumeFrame = Time.frameCount + 1;
            resumeTime = routine.Current is WaitForSeconds wait && !done ? Time.time + wait.seconds : 0f;
        }
    }
}
