/*
 * Startup update screen. Awake hides the info, tip, failure and description widgets, caches
 * UpdateMgr and starts fetching desc.txt from AppConst.WebUrl. While enabled it listens to
 * UpdateMgr: canUpdateNotify reveals the info and tip widgets, updateFileNotify refreshes the
 * download label and bar, and updateFailNotify shows the failure widget with its reason.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using System.Collections;
public class StartUpPanel : MonoBehaviour
{

    [SerializeField]
    private GameObject updateInfo;
    [SerializeField]
    private GameObject updateTip;
    [SerializeField]
    private GameObject updateFail;
    [SerializeField]
    private Image progressImg;
    [SerializeField]
    private Text updateProgress;
    [SerializeField]
    private Text failText;
    [SerializeField]
    private Text desc;

    private UpdateMgr updateMgr;
    private void Awake()
    {
        updateInfo.SetActive(false);
        updateTip.SetActive(false);
        updateFail.SetActive(false);
        desc.gameObject.SetActive (false);
        // updateMgr must be set here, because OnEnable runs right after Awake and subscribes through
        // it.
        updateMgr = UpdateMgr.Instance;
        StartCoroutine(LoadDesc());
    }

    private IEnumerator LoadDesc()
    {
        string url = string.Format("{0}/desc.txt",AppConst.WebUrl);
        // The using block disposes the request on both the success and error paths, since yield
        // break still runs it.
        using (WWW www = new WWW(url))
        {
            yield return www;
            if(www.error != null)
            {
                // On error the description simply stays hidden.
                yield break;
            }
            desc.gameObject.SetActive(true);
            desc.text = www.text;
        }
    }

    void OnEnable()
    {
        updateMgr.canUpdateNotify += UpdateCanUpdate;
        updateMgr.updateFileNotify += UpdateProgress;
        updateMgr.updateFailNotify += UpdateFail;
    }
    void OnDisable()
    {
        updateMgr.canUpdateNotify -= UpdateCanUpdate;
        updateMgr.updateFileNotify -= UpdateProgress;
        updateMgr.updateFailNotify -= UpdateFail;
    }
    void UpdateCanUpdate(bool canUpdate)
    {
        // A false value changes nothing, so widgets already shown stay visible.
        if(canUpdate)
        {
            updateInfo.SetActive(canUpdate);
            updateTip.SetActive(canUpdate);
        }
    }
    void UpdateFail(string reason)
    {
        updateFail.SetActive(true);
        // Clears the download label so a stale percentage doesn't sit beside the failure message.
        updateProgress.text = "";

        failText.text = "为什么失败？！@！@#\n" + reason;
    }
    /// <summary>
    /// progress is a 0..1 fraction: 0.456 shows as 45.6% and fills the bar to 0.456.
    /// </summary>
    void UpdateProgress(float progress,string file)
    {
        Debug.Log(string.Format("====progress=={0}====file=={1}==",progress,file));
        updateProgress.text = string.Format("正在下载:{0} {1}%", file, (progress * 100).ToString("F1"));
        progressImg.fillAmount = progress;
    }
}
