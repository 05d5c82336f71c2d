/*
 * Load-failure dialog: Retry restarts UpdateMgr's resource load and hides the panel, and Cancel
 * calls OnResourceInited instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FrameWork;

/// <summary>
/// Marked for XLua hotfix patching in stateless mode.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class StartUpFailPanel : MonoBehaviour
{
    [SerializeField]
    private Button retry;
    [SerializeField]
    private Button cancel;
    
    void Start()
    {
        retry.onClick.AddListener (()=>{
            MonoSingleton<UpdateMgr>.Instance.StartLoadResource();
            gameObject.SetActive(false);
            
        });
        cancel.onClick.AddListener (()=>{
            MonoSingleton<UpdateMgr>.Instance.OnResourceInited();
        });
    }
}
