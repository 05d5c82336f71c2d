using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Opens the UIPath panels under DialogRoot/NormalUI beside the UI camera, one object each.
    /// </summary>
    public class UIMgr : Singleton<UIMgr>
    {
        private Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

        /// <summary>
        /// DialogRoot/NormalUI under the UI camera's parent.
        /// </summary>
        public Transform NormalUI
        {
            get { return GameObject.Find("UICamera").transform.parent.Find("DialogRoot/NormalUI"); }
        }

        /// <summary>
        /// Loads the panel the first time and shows it named by its key; later calls show the same
        /// object again, on top. With isAnim it scales in.
        /// </summary>
        public GameObject OpenUI(string name, bool isAnim = true)
        {
            if (!panels.TryGetValue(name, out GameObject panel) || panel == null)
            {
                panel = GameObject.Instantiate(Resources.Load<GameObject>(UIPath.Path[name]), NormalUI, false);
                panel.name = name;
                panels[name] = panel;
            }

            panel.transform.SetAsLastSibling();
            panel.SetActive(true);
            if (isAnim)
            {
                panel.transform.localScale = Vector3.one * 0.8f;
                panel.transform.DOScale(1f, 0.2f);
            }

            return panel;
        }

        public void CloseUI(GameObject panel)
        {
            panel.SetActive(false);
        }
    }
}
