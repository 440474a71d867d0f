/*
 * Stand-in for Unity's scene and player loop, for the host and the tests. Step runs one frame of
 * 1/60 s: starts new behaviours, runs FixedUpdate, Update, coroutines (null: next frame;
 * WaitForSeconds: scaled time), advances animators and fires their events, then carries out
 * delayed destroys. Reset empties the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<(Object obj, float time)> sDestroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the scene and sets the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList())
            {
                DestroyNow(go);
            }
            sDestroys.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Debug.errorCount = 0;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            var behaviours = new List<Behaviour>();
            foreach (var go in LiveObjects())
            {
                behaviours.AddRange(go.components.OfType<Behaviour>());
            }
            var scripts = behaviours.OfType<MonoBehaviour>().ToList();
            foreach (var mb in scripts)
            {
                if (Running(mb) && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, with Time.deltaTime still the frame
            // time, while Unity runs it zero or more times per frame at its own fixed step.
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var mb in scripts)
                {
                    if (Running(mb) && mb.started) Send(mb, message);
                }
            }
            foreach (var mb in scripts)
            {
                foreach (var co in mb.coroutines.ToList())
                {
                    if (!mb.coroutines.Contains(co) || !co.Ready) continue;
                    if (!co.Step()) mb.coroutines.Remove(co);
                }
            }
            foreach (var animator in behaviours.OfType<Animator>())
            {
                if (Running(animator)) animator.Advance(Time.deltaTime);
            }
            foreach (var item in sDestroys.Where(d => d.time <= Time.time).ToList())
            {
                sDestroys.Remove(item);
                DestroyNow(item.obj);
            }
        }

        private static bool Running(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.live;
        }

        /// <summary>The objects in the scene that are active, parents before children.</summary>
        internal static IEnumerable<GameObject> LiveObjects()
        {
            var stack = new Stack<GameObject>(roots.Where(r => r.active && !r.destroyed).Reverse());
            var list = new List<GameObject>();
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                list.Add(go);
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                {
                    var child = go.transform.children[i].gameObject;
                    if (child.active && !child.destroyed) stack.Push(child);
                }
            }
            return list;
        }

        /// <summary>Tells each behaviour below go whether it is live, which sends Awake, OnEnable and OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            bool live = go.live;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                b.SetLive(live);
            }
            foreach (var child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!sMethods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                sMethods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>Calls a message such as Update; an exception is logged, as Unity does, and the loop goes on.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            var method = FindMethod(mb.GetType(), message);
            if (method == null || method.GetParameters().Length > 0) return;
            try
            {
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            sDestroys.Add((obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in go.components.ToList())
                {
                    DestroyNow(c);
                }
                go.destroyed = true;
                go.transform.destroyed = true;
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity refuses it and logs an
                // error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    mb.destroyed = true;
                    mb.SetLive(false);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }
}
