using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Shows a short tip over the panels.
    /// </summary>
    public class TipsMgr : Singleton<TipsMgr>
    {
        /// <param name="colorType">0 black, 1 red</param>
        public void OpenTips(string text, int colorType = 0)
        {
            GameObject tips = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UIPrefabs/Tips"), Singleton<UIMgr>.Instance.NormalUI, false);
            tips.GetComponent<Tips>().SetMassage(text, colorType);
        }
    }
}
