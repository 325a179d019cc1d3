// Stand-in for Behavior Designer's Task: a node of a behavior tree. A task keeps running across ticks:
// OnStart when it begins, OnUpdate each tick, OnEnd when it finishes or is aborted.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        internal bool _running;

        public BehaviorTree Owner { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public Transform transform { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
        public virtual void OnPause(bool paused) { }

        internal virtual void Awake() => OnAwake();

        internal virtual TaskStatus Run()
        {
            if (!_running)
            {
                _running = true;
                OnStart();
            }
            var status = OnUpdate();
            // the tree may have been disabled (and this task ended) during OnUpdate
            if (status != TaskStatus.Running && _running)
            {
                _running = false;
                OnEnd();
            }
            return status;
        }

        internal virtual void Abort()
        {
            if (!_running) return;
            _running = false;
            OnEnd();
        }
    }
}
