/*
 * Base for nodes that hold several children and tick the active one.
 */
using System.Collections.Generic;

namespace BTAI {
    public abstract class Branch : BTNode {
        protected int activeChild;
        protected List<BTNode> children = new List<BTNode>();

        /// <summary>
        /// Adds children in the order they run and returns this node so construction can be
        /// chained, as Decorator.Do does for its one child.
        /// </summary>
        public Branch Do(params BTNode[] children) {
            this.children.AddRange(children);
            return this;
        }
    }
}
