// Stand-in for Behavior Designer's Conditional: a task that answers a question; composites with an abort type
// re-check their conditionals while later tasks run.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Conditional : Task
    {
    }
}
