// Stand-in for Behavior Designer's BehaviorTree: a component that runs the tree written in res/bt/<behaviorName>.txt
// (one node a line, children indented; see Composite) while enabled; a completed tree starts again on the next tick.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using Task = BehaviorDesigner.Runtime.Tasks.Task;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        private static readonly Dictionary<string, List<(int depth, Type type, AbortType abort)>> _trees = new Dictionary<string, List<(int, Type, AbortType)>>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public string behaviorName;
        private Task _root;
        [NonSerialized] private bool _behaviorEnabled;

        public void EnableBehavior()
        {
            if (_behaviorEnabled) return;
            if (_root == null)
            {
                _root = Build();
                _root.Awake();
            }
            _behaviorEnabled = true;
            BehaviorManager.Register(this);
        }

        /// <summary>
        /// This stub takes no pause argument, and disabling always aborts the running tasks and
        /// calls their OnEnd. Behavior Designer's DisableBehavior(pause) can instead pause the tree
        /// and call OnPause.
        /// </summary>
        public void DisableBehavior()
        {
            if (!_behaviorEnabled) return;
            _behaviorEnabled = false;
            _root.Abort();
            BehaviorManager.Unregister(this);
        }

        internal void Tick()
        {
            if (_behaviorEnabled && enabled)
                _root.Run();
        }

        /// <summary>
        /// Trees are read from text resources and cached by name for the life of the process,
        /// whereas Behavior Designer builds a tree from the task data serialized on the component
        /// or on an external behavior asset.
        /// </summary>
        private Task Build()
        {
            Task root = null;
            var parents = new List<(int depth, Composite task)>();
            foreach (var (depth, type, abort) in Load(behaviorName))
            {
                var task = (Task)Activator.CreateInstance(type);
                task.Owner = this;
                task.gameObject = gameObject;
                task.transform = transform;
                if (task is Composite composite)
                    composite.abortType = abort;
                while (parents.Count > 0 && parents[parents.Count - 1].depth >= depth)
                    parents.RemoveAt(parents.Count - 1);
                if (parents.Count > 0)
                    parents[parents.Count - 1].task.children.Add(task);
                else if (root == null)
                    root = task;
                else
                    throw new InvalidDataException("bt/" + behaviorName + ": more than one root");
                if (task is Composite c)
                    parents.Add((depth, c));
            }
            return root ?? throw new InvalidDataException("bt/" + behaviorName + ": empty tree");
        }

        private static List<(int, Type, AbortType)> Load(string name)
        {
            if (_trees.TryGetValue(name ?? "", out var nodes)) return nodes;
            var text = Resources.Load<TextAsset>("bt/" + name);
            if (text == null) throw new FileNotFoundException("behavior tree res/bt/" + name + ".txt not found");
            nodes = new List<(int, Type, AbortType)>();
            foreach (var raw in text.text.Split('\n'))
            {
                int hash = raw.IndexOf('#');
                var line = (hash >= 0 ? raw.Substring(0, hash) : raw).TrimEnd();
                if (line.Trim().Length == 0) continue;
                int depth = line.Length - line.TrimStart().Length;
                var parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                var abort = AbortType.None;
                foreach (var option in parts.Skip(1))
                {
                    switch (option)
                    {
                        case "abort=self": abort = AbortType.Self; break;
                        case "abort=lower": abort = AbortType.LowerPriority; break;
                        case "abort=both": abort = AbortType.Both; break;
                        case "abort=none": break;
                        default: throw new InvalidDataException("bt/" + name + ": unknown option " + option);
                    }
                }
                nodes.Add((depth, FindType(parts[0], name), abort));
            }
            _trees[name] = nodes;
            return nodes;
        }

        private static Type FindType(string typeName, string tree)
        {
            if (_types.TryGetValue(typeName, out var type)) return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null && t.Name == typeName && typeof(Task).IsAssignableFrom(t) && !t.IsAbstract)
                        type = t;
            }
            return _types[typeName] = type ?? throw new InvalidDataException("bt/" + tree + ": no task class " + typeName);
        }
    }
}
