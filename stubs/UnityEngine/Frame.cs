// Stand-in for Unity's player loop, with Time and Input. Not Unity API: the host (the example or a
// test) calls Frame.Step to run one frame of 1/60 s and Frame.Press to press a key for the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Frame
    {
        public const float Step60 = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static double now;
        internal static bool building;

        /// <summary>Writes an exception to standard error, as Unity's console shows it.</summary>
        public static void Log(Exception e) => Console.Error.WriteLine(e);

        /// <summary>Presses the key for the next frame only.</summary>
        public static void Press(KeyCode key) => Input.next.Add(key);

        /// <summary>Runs the action with new objects held back, then wakes what became live.</summary>
        public static void Build(Action action)
        {
            building = true;
            try { action(); }
            finally { building = false; }
            Wake();
        }

        /// <summary>Calls Awake once on each script of a live object, in creation order.</summary>
        internal static void Wake()
        {
            if (building) return;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.awoken && !b.IsDead && b.gameObject.Live)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
        }

        /// <summary>Destroys every object and starts the clock again, for a new test.</summary>
        public static void Reset()
        {
            Clear();
            now = 0;
            Input.next.Clear();
            AudioSource.heard.Clear();
            SceneManager.pending = null;
            SceneManager.activeScene = null;
        }

        internal static void Clear()
        {
            foreach (GameObject o in objects.ToList()) Remove(o);
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Physics.touching.Clear();
        }

        /// <summary>Runs one frame: scene load, physics, Start and Update, coroutines and invokes, destroys.</summary>
        public static void Step()
        {
            SceneManager.LoadPending();
            now += Step60;
            Input.down = Input.next;
            Input.next = new HashSet<KeyCode>();
            Physics.Step();
            foreach (MonoBehaviour b in Running())
                if (!b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (MonoBehaviour b in Running()) if (b.started) b.Send("Update");
            foreach (Coroutine c in routines.ToList())
                if (!c.done && now >= c.wake - 1e-6) c.Step();
            routines.RemoveAll(c => c.done);
            foreach (var call in invokes.Where(i => now >= i.time - 1e-6).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.IsDead) call.owner.Send(call.method);
            }
            foreach (Object o in destroyQueue.ToList()) Remove(o);
            destroyQueue.Clear();
            Input.down.Clear();
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Step60); i > 0; i--) Step();
        }

        static List<MonoBehaviour> Running() => behaviours.Where(b => !b.IsDead && b.enabled && b.gameObject.Live).ToList();

        static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                foreach (GameObject part in go.Subtree().ToList())
                {
                    foreach (Component c in part.components) Kill(c);
                    part.destroyed = true;
                    objects.Remove(part);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                behaviours.Remove(b);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => Frame.Step60;
        public static float time => (float)Frame.now;
    }

    public enum KeyCode { Q, E, R, T }

    public static class Input
    {
        internal static HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }
}
