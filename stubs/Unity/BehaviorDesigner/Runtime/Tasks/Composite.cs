// Stand-in for Behavior Designer's composite tasks: a task with children, run in order with memory of the running
// child; Behavior Designer's conditional aborts are kept (see Sequence / Selector).
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum AbortType
    {
        None,
        Self,
        LowerPriority,
        Both
    }

    public abstract class Composite : Task
    {
        internal readonly List<Task> children = new List<Task>();
        internal AbortType abortType;
        internal int _current;
        // The last run stopped at one of the leading conditionals.
        internal bool _stoppedAtGuard;

        internal override void Awake()
        {
            OnAwake();
            foreach (var c in children)
                c.Awake();
        }

        internal override void Abort()
        {
            if (!_running) return;
            foreach (var c in children)
                c.Abort();
            _running = false;
        }

        // Whether the leading conditionals would now let this composite go on.
        internal virtual bool GuardsPass() => false;

        // Runs the children one after another until one answers stop (Failure for a sequence, Success for a selector).
        internal TaskStatus RunInOrder(TaskStatus stop)
        {
            if (!_running)
            {
                _running = true;
                _current = 0;
            }
            else
            {
                if (abortType == AbortType.Self || abortType == AbortType.Both)
                {
                    for (int i = 0; i < _current; i++)
                    {
                        if (children[i] is Conditional && children[i].Run() == stop)
                        {
                            children[_current].Abort();
                            return Finish(stop, true);
                        }
                    }
                }
                for (int j = 0; j < _current; j++)
                {
                    if (children[j] is Composite p && (p.abortType == AbortType.LowerPriority || p.abortType == AbortType.Both)
                        && p._stoppedAtGuard && p.GuardsPass())
                    {
                        children[_current].Abort();
                        _current = j;
                        break;
                    }
                }
            }
            for (; _current < children.Count; _current++)
            {
                var status = children[_current].Run();
                if (status == TaskStatus.Running || !_running)
                    return status;
                if (status == stop)
                    return Finish(stop, IsGuard(_current));
            }
            return Finish(stop == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure, false);
        }

        private bool IsGuard(int index)
        {
            for (int i = 0; i <= index; i++)
                if (!(children[i] is Conditional))
                    return false;
            return true;
        }

        private TaskStatus Finish(TaskStatus status, bool atGuard)
        {
            _running = false;
            _stoppedAtGuard = atGuard;
            return status;
        }
    }
}
