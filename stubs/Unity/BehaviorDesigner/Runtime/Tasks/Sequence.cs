// Stand-in for Behavior Designer's Sequence: runs its children in turn; fails as soon as one fails.
// abort=self: while a later child runs, a failing earlier conditional stops it; abort=lower: when the sequence
// was stopped by its leading conditionals and they now all succeed, it takes over from a lower-priority sibling.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Sequence : Composite
    {
        internal override TaskStatus Run() => RunInOrder(TaskStatus.Failure);

        internal override bool GuardsPass()
        {
            int n = 0;
            foreach (var c in children)
            {
                if (!(c is Conditional)) break;
                n++;
                if (c.Run() != TaskStatus.Success) return false;
            }
            return n > 0;
        }
    }
}
