// Stand-in of Unity's engine API (UnityEngine): the frame loop, time and coroutines.
// EngineLoop is this stand-in's own entry (Unity has no such class): the start example and the
// tests drive frames through it. Each frame advances a fixed time step, so that runs repeat, and
// waits for the HTTP requests in flight, so that a reply always arrives within one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroys = new List<Object>();

        internal static void DestroyLater(Object obj)
        {
            pendingDestroys.Add(obj);
        }

        // One frame: Start for new scripts, Update, the coroutines, LateUpdate, then the destroys.
        public static void Step()
        {
            WWW.WaitForRequestsInFlight();
            Time.Advance(FrameTime);
            foreach (var b in Live().Where(b => !b.started).ToArray())
            {
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in Live().Where(b => b.started && b.Defines("Update")).ToArray())
                if (!b.destroyed && b.isActiveAndEnabled) b.Send("Update");
            foreach (var b in behaviours.ToArray())
                foreach (var co in b.coroutines.ToArray())
                    if (co.Ready()) co.Resume();
            foreach (var b in Live().Where(b => b.started && b.Defines("LateUpdate")).ToArray())
                if (!b.destroyed && b.isActiveAndEnabled) b.Send("LateUpdate");
            foreach (var obj in pendingDestroys.ToArray()) Object.DestroyImmediate(obj);
            pendingDestroys.Clear();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return behaviours.ToArray().Where(b => !b.destroyed && b.isActiveAndEnabled);
        }

        // True while a coroutine is running, or an object waits for its Start.
        public static bool Busy
        {
            get { return behaviours.Any(b => b.coroutines.Count > 0 || (!b.started && !b.destroyed && b.isActiveAndEnabled)); }
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Run(float seconds)
        {
            RunFrames(Mathf.CeilToInt(seconds / FrameTime));
        }

        // Runs frames until the condition holds; false when the time runs out first.
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            int frames = Mathf.CeilToInt(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        // Destroys every object and starts the clock again, so that each run begins alike.
        public static void Reset()
        {
            WWW.WaitForRequestsInFlight();
            foreach (var go in GameObject.all.ToArray())
                if (go.transform.parent == null) Object.DestroyImmediate(go);
            GameObject.all.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            Time.Reset();
            PlayerPrefs.Reload();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        object waitingFor;
        float resumeAt;
        int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal bool Ready()
        {
            if (done || steppedFrame == Time.frameCount) return false;
            switch (waitingFor)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        // Runs the routine to its next yield; an exception is logged and ends this coroutine only.
        internal void Resume()
        {
            steppedFrame = Time.frameCount;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more) { Stop(); return; }
            waitingFor = routine.Current;
            if (waitingFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            else if (waitingFor is IEnumerator nested) waitingFor = owner.StartCoroutine(nested);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
    }
}
