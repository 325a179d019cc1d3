/*
 * Abstract base that exposes a task state and an integer value.
 */
namespace msgmodel
{
    public abstract class TaskOrDaily
    {
        public abstract Task.TaskStat GetStat();
        public abstract int GetValue();
    }
}
