/*
 * Runs its children as a block only when a condition holds.
 */
using UnityEngine;

namespace BTAI {
    public class ConditionalBranch : Block {
        public System.Func<bool> fn;
        /// <summary>
        /// Latches a true result so fn is checked once per run, not on every tick while the
        /// children continue. It is cleared when the run ends; a false result gives Failure, with a
        /// fresh check on the next tick.
        /// </summary>
        private bool tested;
        
        public ConditionalBranch(System.Func<bool> fn) {
            this.fn = fn;
        }

        public override BTState Tick() {
            if (!tested) {
                tested = fn();
            }
            if (tested) {
                BTState state = base.Tick();
                if (state == BTState.Continue) {
                    return BTState.Continue;
                }
                tested = false;
                return state;
            }
            else {
                return BTState.Failure;
            }
        }

        public override string ToString() {
            return "ConditionalBranch : " + fn.Method.ToString();
        }
    }
}
