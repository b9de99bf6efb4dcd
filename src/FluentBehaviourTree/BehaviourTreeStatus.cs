/*
 * The three results a behaviour tree node can report.
 */
namespace FluentBehaviourTree
{
    public enum BehaviourTreeStatus
    {
        Success,
        Failure,
        Running,
    }
}
