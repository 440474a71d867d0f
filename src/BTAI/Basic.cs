/*
 * Two simple leaves: one aborts its tree run, the other logs a message and succeeds.
 */
using UnityEngine;

namespace BTAI {
    public class Terminate : BTNode {
        public Terminate() {
        }

        public override BTState Tick() {
            return BTState.Abort;
        }
    }

    public class Log : BTNode {
        private string msg;
        public Log(string msg) {
            this.msg = msg;
        }
        public override BTState Tick() {
            // Logs every time it is ticked.
            Debug.Log(msg);
            return BTState.Success;
        }
    }
}
