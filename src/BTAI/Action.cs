/*
 * Wraps either a delegate or a coroutine as a tree leaf.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BTAI {
    public class Action : BTNode {
        private System.Action fn;
        private Func<IEnumerator<BTState>> coroutineFactory;
        private IEnumerator<BTState> coroutine;

        public Action (System.Action fn) {
            this.fn = fn;
        }
        public Action (Func<IEnumerator<BTState>> coroutineFactory) {
            this.coroutineFactory = coroutineFactory;
        }

        /// <summary>
        /// A plain delegate runs once per tick and succeeds. A coroutine factory makes a fresh
        /// enumerator for each run. Yielding Continue keeps the run going, any other yielded state
        /// ends it with that state, and running out ends it with Success. Example: yielding
        /// Continue, Continue, then finishing gives Continue, Continue, Success over three ticks.
        /// </summary>
        public override BTState Tick() {
            if (fn != null) {
                fn();
                return BTState.Success;
            }

            if (coroutine == null) {
                coroutine = coroutineFactory();
            }

            var result = coroutine.MoveNext();
            if (!result) {
                coroutine = null;
                return BTState.Success;
            }
            var state = coroutine.Current;
            if (state == BTState.Continue) {
                return BTState.Continue;
            }
            coroutine = null;
            return state;
        }

        public override string ToString() {
            return "Action : " + (fn ?? (Delegate)coroutineFactory).Method.ToString();
        }
    }
}
