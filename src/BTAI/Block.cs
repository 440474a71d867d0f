/*
 * Runs inherited children one after another, one step per tick.
 */
using UnityEngine;

namespace BTAI {
    public abstract class Block : Branch {    
        /// <summary>
        /// Only Continue holds a child; any other result, Failure included, moves on. Three
        /// children that each finish at once give Continue, Continue, Success, and then the index
        /// wraps to 0. children needs at least one node.
        /// </summary>
        public override BTState Tick() {
            var status = children[activeChild].Tick();
            if (status == BTState.Continue) {
                return BTState.Continue;
            }
            activeChild++;
            if (activeChild == children.Count) {
                activeChild = 0;
                return BTState.Success;
            }
            return BTState.Continue;
        }
    }
}
