/*
 * Each enable raises the saved claim counter, rolls the reward and plays the coin fly animation.
 * Via InvokeUpdateGoldTxt it then credits the gold 0.6 s later and reveals the close button 0.3 s
 * after that.
 */
using FrameWork;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free gold reward; each claim grows the amount via the counter getFreeAwardNum, which is saved to PlayerPrefs.
/// </summary>
public class RewardPanelNew : BaseUI
{
    public Text getGoldNumText;

    public Transform goldTargetPoint;

    public Button closeBtn;

    private FlyCoinAni onlineRewardFlyCoinInstance;
    int getGoldNum = 0;

    protected override void Start()
    {
        closeBtn.onClick.AddListener(()=> 
        {
            Singleton<UIMgr>.Instance.CloseUI(gameObject);
        });
    }

    bool firstFly = true;
    protected override void OnEnable()
    {
        closeBtn.gameObject.SetActive(false);
        if (onlineRewardFlyCoinInstance == null)
        {
            onlineRewardFlyCoinInstance = transform.GetComponent<FlyCoinAni>();
        }
        Singleton<GameData>.Instance.getFreeAwardNum++;
        // The counter is raised first, so the first claim uses 1: 250–350 plus 180–220 gives
        // 430–570 gold, and the tenth gives 2050–2550. The integer Random.Range excludes its upper
        // bound.
        getGoldNum = Random.Range(250,351) + Random.Range(180,221) * Singleton<GameData>.Instance.getFreeAwardNum;
        PlayerPrefs.SetInt("GetFreeAwardNum", Singleton<GameData>.Instance.getFreeAwardNum);
        getGoldNumText.text = "+" + getGoldNum;
        // Only the first opening delays the animation by 0.2 s; later openings start it at once.
        if (firstFly)
        {
            Invoke("GoldFlyAnim", 0.2f);
            firstFly = false;
        }
        else
        {
            GoldFlyAnim();
        }
    }

    IEnumerator InvokeUpdateGoldTxt()
    {
        yield return new WaitForSeconds(.6f);
        AccountData.ChangeGold(getGoldNum);

        yield return new WaitForSeconds(.3f);
        StopCoroutine(InvokeUpdateGoldTxt());
        // The close button stays hidden until the gold is credited, so the panel cannot be
        // dismissed before the reward lands.
        if (!closeBtn.gameObject.activeSelf)
        {
            closeBtn.gameObject.SetActive(true);
        }
    }

    void GoldFlyAnim()
    {
        onlineRewardFlyCoinInstance.RunAni();
        StartCoroutine(InvokeUpdateGoldTxt());
        Singleton<SoundMgr>.Instance.PlaySoundEffect("chest");
    }
}
