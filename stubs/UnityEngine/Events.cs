// Stand-in for UnityEngine.Events: UnityAction and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unity also has generic UnityAction and UnityEvent forms; this stub has none.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) UnityStandIn.Engine.Guard(() => call());
        }
    }
}
