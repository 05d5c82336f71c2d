/*
 * Update prompt: Confirm starts UpdateMgr's resource load and hides the prompt, while Cancel calls
 * OnResourceInited instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FrameWork;
public class StartUpTipPanel : MonoBehaviour
{
    [SerializeField]
    private Button confirm;
    [SerializeField]
    private Button cancel;

    void Start()
    {
        confirm.onClick.AddListener (()=>{
             MonoSingleton<UpdateMgr>.Instance.StartLoadResource();
             gameObject.SetActive(false);
                       
        });

        cancel.onClick.AddListener (()=>{
            MonoSingleton<UpdateMgr>.Instance.OnResourceInited();
        });
    }
}
