// Stand-in for Behavior Designer's Parallel: runs all children each tick; fails as soon as one fails
// (the others are aborted) and succeeds when all have succeeded.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Parallel : Composite
    {
        private bool[] _done;

        internal override TaskStatus Run()
        {
            if (!_running)
            {
                _running = true;
                _done = new bool[children.Count];
            }
            bool all = true;
            for (int i = 0; i < children.Count; i++)
            {
                if (_done[i]) continue;
                var status = children[i].Run();
                if (!_running)
                    return status;
                if (status == TaskStatus.Failure)
                {
                    Abort();
                    return status;
                }
                if (status == TaskStatus.Success)
                    _done[i] = true;
                else
                    all = false;
            }
            if (!all) return TaskStatus.Running;
            _running = false;
            return TaskStatus.Success;
        }
    }
}
