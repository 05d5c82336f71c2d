using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Base of the panels that UIMgr opens: the life-cycle hooks they override, and Close.
    /// </summary>
    public class BaseUI : MonoBehaviour
    {
        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Hides this panel through UIMgr.
        /// </summary>
        protected virtual void Close()
        {
            Singleton<UIMgr>.Instance.CloseUI(gameObject);
        }
    }
}
