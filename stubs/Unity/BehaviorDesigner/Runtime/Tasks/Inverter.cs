// Stand-in for Behavior Designer's Inverter: runs its one child and swaps success and failure.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Inverter : Composite
    {
        internal override TaskStatus Run()
        {
            var status = children[0].Run();
            _running = status == TaskStatus.Running;
            return status == TaskStatus.Success ? TaskStatus.Failure : status == TaskStatus.Failure ? TaskStatus.Success : status;
        }
    }
}
