// Stand-in for Behavior Designer: a BehaviorTree is a component that can be enabled and started, and
// Tasks.Action is the base of the game's actions. No tree asset is here, so a tree runs no task.
namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : UnityEngine.Behaviour
    {
        public void EnableBehavior() => enabled = true;

        /// <summary>Starts the tree, as Unity's Start of an enabled tree does; no tree asset is here to run.</summary>
        public void Start() { }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        public UnityEngine.GameObject gameObject { get; set; }
        public UnityEngine.Transform transform => gameObject.transform;

        public virtual void OnAwake() { }

        protected T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public abstract class Action : Task { }
}
