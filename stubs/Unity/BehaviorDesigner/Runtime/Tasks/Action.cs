// Stand-in for Behavior Designer's Action: a task that does something (game tasks derive from it).
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Action : Task
    {
    }
}
