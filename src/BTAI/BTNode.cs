/*
 * Base for behaviour-tree nodes: each Tick advances a node by one step and reports a BTState.
 */
namespace BTAI {
    public abstract class BTNode {

        public abstract BTState Tick();

        protected BTNode() {
        }
    }

    public abstract class Decorator : BTNode {
        protected BTNode child;

        protected Decorator() {
        }

        /// <summary>
        /// Stores the single child and returns this node so construction can be chained.
        /// </summary>
        public Decorator Do(BTNode child) {
            this.child = child;
            return this;
        }
    }

}
