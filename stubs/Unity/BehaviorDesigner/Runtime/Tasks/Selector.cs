// Stand-in for Behavior Designer's Selector: tries its children in turn until one does not fail.
// abort=self: while a later child runs, an earlier conditional that now succeeds ends the selector with success.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Selector : Composite
    {
        internal override TaskStatus Run() => RunInOrder(TaskStatus.Success);
    }
}
