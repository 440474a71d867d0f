/*
 * Stand-in for Unity's Animator: one state per clip of its controller. Play starts a state at time
 * 0, but playing the state that is already playing leaves it running; time advances each frame,
 * and a clip's AnimationEvents fire as its time passes them, calling the named method on the
 * animator's GameObject with the event's parameter converted to the method's parameter type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public int fullPathHash;
        public int shortNameHash;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        private AnimationClip mClip;
        private float mTime;
        private bool mFresh;
        private bool mLive;
        private readonly HashSet<int> mTriggers = new HashSet<int>();

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char ch in name)
            {
                hash = (hash ^ ch) * 16777619;
            }
            return (int)hash;
        }

        private AnimationClip FindClip(int hash)
        {
            return runtimeAnimatorController?.animationClips.FirstOrDefault(c =>
                StringToHash(c.name) == hash || StringToHash("Base Layer." + c.name) == hash);
        }

        /// <summary>
        /// The layer argument is ignored in this stub: any clip of the controller counts as a
        /// state, while Unity looks the hash up only in the given layer.
        /// </summary>
        public bool HasState(int layer, int stateID)
        {
            return FindClip(stateID) != null;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var clip = FindClip(stateNameHash);
            if (clip == null)
            {
                Debug.LogWarning($"{name}: the animator has no state {stateNameHash}");
                return;
            }
            if (clip == mClip && float.IsNegativeInfinity(normalizedTime)) return;
            mClip = clip;
            mTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * clip.length;
            mFresh = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            if (mClip == null) return default;
            return new AnimatorStateInfo
            {
                normalizedTime = mTime / mClip.length,
                fullPathHash = StringToHash("Base Layer." + mClip.name),
                shortNameHash = StringToHash(mClip.name),
            };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
        {
            return mClip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = mClip } };
        }

        /// <summary>
        /// Triggers are only stored in this stub and start no transition, whereas Unity's state
        /// machine clears a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(int id) { mTriggers.Add(id); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { mTriggers.Remove(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

        /// <summary>Whether a trigger is set and not yet reset.</summary>
        public bool GetBool(int id) { return mTriggers.Contains(id); }

        /// <summary>Switched on in the scene, an animator starts again from its first clip.</summary>
        internal override void SetLive(bool live)
        {
            if (live && !mLive)
            {
                mClip = null;
                var first = runtimeAnimatorController?.animationClips.FirstOrDefault();
                if (first != null) Play(StringToHash(first.name));
            }
            mLive = live;
        }

        internal void Advance(float deltaTime)
        {
            var clip = mClip;
            if (clip == null) return;
            float from = mTime, to = mTime + deltaTime * speed;
            bool fresh = mFresh;
            mTime = to;
            mFresh = false;
            foreach (var ev in clip.events)
            {
                long first = clip.loop ? (long)Math.Floor(from / clip.length) : 0;
                long last = clip.loop ? (long)Math.Floor(to / clip.length) : 0;
                for (long k = first; k <= last; k++)
                {
                    float t = ev.time + k * clip.length;
                    if ((t > from || (fresh && t == from)) && t <= to)
                    {
                        Fire(ev);
                        if (mClip != clip || destroyed) return;
                    }
                }
            }
        }

        private void Fire(AnimationEvent ev)
        {
            foreach (var target in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                var method = PlayerLoop.FindMethod(target.GetType(), ev.functionName);
                // A method name that no script on the object has is skipped silently here, while
                // Unity logs an error that the AnimationEvent has no receiver.
                if (method == null) continue;
                var parameters = method.GetParameters();
                var args = parameters.Length == 0 ? new object[0] : new[] { Argument(ev, parameters[0].ParameterType) };
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static object Argument(AnimationEvent ev, Type type)
        {
            if (type.IsEnum)
            {
                return string.IsNullOrEmpty(ev.stringParameter) ? Enum.ToObject(type, ev.intParameter) : Enum.Parse(type, ev.stringParameter);
            }
            if (type == typeof(int)) return ev.intParameter;
            if (type == typeof(float)) return ev.floatParameter;
            if (type == typeof(string)) return ev.stringParameter;
            return ev;
        }
    }
}
