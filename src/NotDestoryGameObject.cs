/*
 * Loads account data on enable, raises updateBoxTimerTxt once a second, and keeps a play-time
 * counter saved in PlayerPrefs under "currentTime". It also answers the loadPanelAnim and
 * endGetBoxAnim delegates by showing the matching child of the scene's DialogRoot object.
 */
using UnityEngine;
using FrameWork;

public class NotDestoryGameObject : MonoBehaviour
{
    float currentTime;

    private GameObject shadowObj;

    private GameObject dialogRoot;
    private GameObject loadPanelAnim;
    private GameObject endGetBoxAnim;
    private void OnEnable()
    {
        AccountData.GetAccountData();
    }

    private void Start()
    {

        InvokeRepeating("UpdateBoxTimerTxt_MainPanel", 0, 1);
        currentTime = PlayerPrefs.GetFloat("currentTime", 0);
        Singleton<DelegateMgr>.Instance.loadPanelAnim += this.LoadPanelAnim;
        Singleton<DelegateMgr>.Instance.endGetBoxAnim += this.EndGetBoxAnim;
    }

    private void Update()
    {
        // Below unlock_time, the counter grows by the frame time and is saved every frame. After
        // that, it is reread from PlayerPrefs each frame instead.
        if (currentTime < GameConst.unlock_time)
        {
            currentTime += Time.deltaTime;
            PlayerPrefs.SetFloat("currentTime", currentTime);
        }
        else
        {
            currentTime = PlayerPrefs.GetFloat("currentTime", 0);
        }
    }

    private void UpdateBoxTimerTxt_MainPanel()
    {
        Singleton<DelegateMgr>.Instance.updateBoxTimerTxt?.Invoke();
    }

    private void LoadPanelAnim()
    {
        // DialogRoot is searched for only while it is not yet cached, and the LoadPanelAnim child
        // is cached after its first lookup.
        if(dialogRoot == null)
        {
            dialogRoot = GameObject.Find("DialogRoot");
        }
        if(dialogRoot != null)
        {
            if(loadPanelAnim == null)
            {
                loadPanelAnim = dialogRoot.transform.Find("LoadPanelAnim").gameObject;
                loadPanelAnim.SetActive(true);
            }
            else
            {
                loadPanelAnim.SetActive(true);
            }
        }
    }

    private void EndGetBoxAnim()
    {
        // This uses the DialogRoot cached by LoadPanelAnim. If that has not run yet, nothing shows
        // and playEndGetBoxAnim stays set for a later call. The flag is cleared only when the
        // panel is shown, so the panel plays once per setting.
        if (AccountData.playEndGetBoxAnim)
        {
            if(endGetBoxAnim == null)
            {
                if (dialogRoot != null)
                {
                    endGetBoxAnim = dialogRoot.transform.Find("EndGetBoxAnim").gameObject;
                    AccountData.playEndGetBoxAnim = false;
                    endGetBoxAnim.SetActive(true);
                }
            }
            else
            {
                AccountData.playEndGetBoxAnim = false;
                endGetBoxAnim.SetActive(true);
            }
        }
    }

}
