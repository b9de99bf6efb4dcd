/*
 * Contract for behaviour tree nodes: Tick runs against an AIController at a nesting level,
 * alongside Init and Clear.
 */
using RtsBattle;

namespace FluentBehaviourTree {
    public interface IBehaviourTreeNode {
        BehaviourTreeStatus Tick(AIController ai, int level = 0);

        void Init();

        void Clear();
    }
}
