/*
 * Stand-in for Unity's engine core: Object, GameObject, Component, Behaviour, MonoBehaviour,
 * ScriptableObject and coroutines. Plain behaviour that lets the game's code run as in Unity:
 * messages (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy) are found by
 * reflection and sent by PlayerLoop; an object loaded as a prefab is not in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        internal bool destroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        /// <summary>
        /// Only this conversion treats a destroyed object as gone: the class defines no ==
        /// operator, so a destroyed object still compares unequal to null, while in Unity == null
        /// is true for it.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o is not null && !o.destroyed;
        }

        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>Copies a prefab or live object (a GameObject or a component of one) into the scene, under parent with its local values.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Serialization.CloneHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            copy.SetInScene(true);
            copy.transform.SetParentInternal(parent, false);
            PlayerLoop.Refresh(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>The objects of type T in the scene whose GameObject is active.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.LiveObjects().SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            this.inScene = inScene;
            if (inScene)
            {
                PlayerLoop.roots.Add(this);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool live { get { return inScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            PlayerLoop.Refresh(this);
        }

        /// <summary>
        /// Any string is compared as it is here; Unity logs an error when the tag is not defined in
        /// the project.
        /// </summary>
        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = AddComponentInternal(type);
            PlayerLoop.Refresh(this);
            return c;
        }

        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        /// <summary>
        /// Inactive parents are searched too in this stub, while Unity's call with no arguments
        /// skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return PlayerLoop.LiveObjects().FirstOrDefault(go => go.tag == tag);
        }

        internal void SetInScene(bool value)
        {
            inScene = value;
            foreach (var child in transform.children)
            {
                child.gameObject.SetInScene(value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string t)
        {
            return gameObject.tag == t;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null) PlayerLoop.Refresh(gameObject);
            }
        }

        /// <summary>Told each time the scene looks at whether this behaviour is live.</summary>
        internal virtual void SetLive(bool live)
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// The routine starts even when the object is inactive; Unity refuses to start it there and
        /// logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine);
            if (co.Step()) coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(co => co.routine == routine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal override void SetLive(bool live)
        {
            if (live && !awoken)
            {
                awoken = true;
                PlayerLoop.Send(this, "Awake");
            }
            bool shouldEnable = live && enabled && !destroyed;
            if (shouldEnable && !onEnabled)
            {
                onEnabled = true;
                PlayerLoop.Send(this, "OnEnable");
            }
            else if (!shouldEnable && onEnabled)
            {
                onEnabled = false;
                PlayerLoop.Send(this, "OnDisable");
            }
            if (!live)
            {
                coroutines.Clear();
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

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

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        private float mResumeTime;
        private int mFrame;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Ready { get { return Time.frameCount > mFrame && Time.time >= mResumeTime; } }

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool Step()
        {
            bool more;
            mFrame = Time.frameCount;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            // Only WaitForSeconds holds a routine past the next frame; any other yielded value, a
            // Coroutine included, resumes it one frame later, whereas Unity waits until a yielded
            // coroutine has finished.
            if (more && routine.Current is WaitForSeconds wait)
            {
                mResumeTime = Time.time + wait.seconds;
            }
            else
            {
                mResumeTime = float.NegativeInfinity;
            }
            return more;
        }
    }
}
