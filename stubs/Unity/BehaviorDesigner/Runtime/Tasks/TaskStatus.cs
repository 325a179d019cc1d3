// Stand-in for Behavior Designer's TaskStatus: what a task answers each tick.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }
}
