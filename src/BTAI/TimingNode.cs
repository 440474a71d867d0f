/*
 * Timing and Animator-linked leaves: a timed wait, setting or clearing an Animator trigger, and
 * waits for an Animator state or for an externally set signal.
 */
using System.Linq.Expressions;
using UnityEngine;

namespace BTAI {
    public class Wait : BTNode {
        public float seconds;
        /// <summary>
        /// -1 marks that no wait is in progress; the first tick sets the deadline from Time.time.
        /// </summary>
        private float future = -1;

        public Wait(float seconds) {
            this.seconds = seconds;
        }

        public override BTState Tick() {
            if (future < 0) future = UnityEngine.Time.time + seconds;
            if (UnityEngine.Time.time >= future) {
                // Reset so the same node can wait again on its next run; seconds 0 succeeds on the
                // first tick.
                future = -1;
                return BTState.Success;
            }
            return BTState.Continue;
        }

        public override string ToString() {
            return "Wait : " + (future - Time.time)+ " / "+ seconds;
        }
    }

    public class Trigger : BTNode {
        private int id;
        private string triggerName;
        private Animator animator;
        private bool set = true;

        public Trigger(Animator animator, string name, bool set = true) {
            // The name is hashed once so each tick avoids string lookups.
            this.id = Animator.StringToHash(name);
            this.animator = animator;
            this.triggerName = name;
            this.set = set;
        }

        public override BTState Tick() {
            // Always succeeds on the same tick; set false clears the trigger instead of setting
            // it.
            if (set) {
                animator.SetTrigger(id);
            } else {
                animator.ResetTrigger(id);
            }
            return BTState.Success;
        }

        public override string ToString() {
            return "Trigger : " + triggerName;
        }
    }

    public class WaitForAnimatorState : BTNode {
        private Animator animator;
        private int id;
        private int layer;
        private string stateName;
        public WaitForAnimatorState(Animator animator, string name, int layer = 0) {
            this.id = Animator.StringToHash(name);
            // A missing state is only logged, and construction still completes.
            if (!animator.HasState(layer, id)) {
                Debug.LogError("The animator does not have state: " + name);
            }
            this.animator = animator;
            this.layer = layer;
            this.stateName = name;
        }

        public override BTState Tick() {
            var info = animator.GetCurrentAnimatorStateInfo(layer);
            // Matching either hash lets name be given with or without its layer path; until the
            // layer is in that state the node keeps returning Continue.
            if (info.fullPathHash == id || info.shortNameHash == id) {
                return BTState.Success;
            }
            return BTState.Continue;
        }

        public override string ToString() {
            return "Wait For State : " + stateName;
        }
    }

    public class WaitForAnimatorSignal : BTNode {
        private int id;
        /// <summary>
        /// One-shot flag set from elsewhere in the assembly; Tick consumes it, so each signal lets
        /// exactly one tick succeed.
        /// </summary>
        internal bool isSet;
        private string name;
        public WaitForAnimatorSignal(Animator animator, string name, string state, int layer = 0) {
            this.name = name;
            this.id = Animator.StringToHash(name);
            if (!animator.HasState(layer, id)) {
                Debug.LogError("The animator does not have state: " + name);
                return;
            }
        }

        public override BTState Tick() {
            if (isSet) {
                isSet = false;
                return BTState.Success;
            }
            return BTState.Continue;
        }

        public override string ToString() {
            return "Wait For Animator Signal : " + name;
        }
    }
}
