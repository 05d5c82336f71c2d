/*
 * Runs a countdown for an online-reward button. currentTime counts elapsed seconds up to
 * GameConst.unlock_time, fills coolingImage and shows the remaining time as mm:ss. While counting,
 * the button is disabled, clickTip is shown and the looping shake tween is paused; when time is
 * up, the button is enabled, clickTip is hidden and the shake plays. currentTime is written to
 * PlayerPrefs under "currentTime" every frame and read back in OnEnable and Start, so the count
 * carries over between runs. A click resets the count and opens the reward panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using UnityEngine.Events;

public class SkillCoolingManager : MonoBehaviour
{
    public Text onlineRewardTimerTxt;
    public Image coolingImage;
    public Button onlineRewardBtn;
    public Button clickTip;

    private float currentTime = 0;
    private Tweener tweenerOnlineRewardBtn;

    private void OnEnable()
    {
        if (tweenerOnlineRewardBtn != null)
        {
            tweenerOnlineRewardBtn.Pause();
        }
        // UpdateCoolingImage is added to the shared DelegateMgr delegate only when that delegate
        // is empty, so the same check in Start does not add it a second time; OnDisable removes
        // it.
        if (Singleton<DelegateMgr>.Instance.updateSkillCoolImg == null)
        {
            Singleton<DelegateMgr>.Instance.updateSkillCoolImg += UpdateCoolingImage;
        }
        currentTime = PlayerPrefs.GetFloat("currentTime", 0f);
    }

    private void Start()
    {
        if (Singleton<DelegateMgr>.Instance.updateSkillCoolImg == null)
        {
            Singleton<DelegateMgr>.Instance.updateSkillCoolImg += UpdateCoolingImage;
        }

        currentTime = PlayerPrefs.GetFloat("currentTime", 0f);

        // Setting currentTime to 0 and saving it restarts the countdown; on the next frame the
        // value is below unlock_time, so the button is disabled again.
        onlineRewardBtn.onClick.AddListener(() => 
        {
            currentTime = 0;
            coolingImage.fillAmount = 0;
            Tracking.Instance.setEvent("event_8");

            Singleton<UIMgr>.Instance.OpenUI("RewardPanelNew");
            PlayerPrefs.SetFloat("currentTime", currentTime);
        });

        if (tweenerOnlineRewardBtn == null)
        {
            // The shake loops forever (-1 loops) and is created only once, then only paused or
            // played. UpdateCoolingImage and OnDisable use it without a null check, so it must
            // exist before they run.
            tweenerOnlineRewardBtn = onlineRewardBtn.transform.DOShakePosition(1f, 7f, 10, 90f, false, true).SetLoops(-1);
        }

        if (clickTip != null)
        {
            clickTip.onClick.AddListener(delegate {
                // AccountData.language 0 selects the first string; any other value selects the
                // English one.
                string tipsMessage = AccountData.language == 0 ? "领取时间未到" : "Get time non-arrival";
                Singleton<TipsMgr>.Instance.OpenTips( tipsMessage );
            });
        }

    }

    private void Update()
    {
        UpdateCoolingImage();
        // Pressing G opens the reward panel and saves currentTime without resetting the countdown.
        if (Input.GetKeyDown( KeyCode.G ) )
        {
            Singleton<UIMgr>.Instance.OpenUI( "RewardPanelNew" );
            PlayerPrefs.SetFloat("currentTime", currentTime);
        }
    }

    private void UpdateCoolingImage()
    {
        if (currentTime < GameConst.unlock_time)
        {
            currentTime += Time.deltaTime;
            coolingImage.fillAmount = currentTime / GameConst.unlock_time;

            // fillAmount times unlock_time gives the elapsed seconds back. With unlock_time 300
            // and currentTime 75.3, cdTime is 75.3 and min is 1.
            float cdTime = float.Parse((coolingImage.fillAmount * GameConst.unlock_time).ToString());
            float min = (int)(cdTime / 60);
            // Seconds keep the first two characters of the two-decimal remainder, so 15.3 becomes
            // "15.30" and then 15.
            float second = float.Parse((cdTime % 60).ToString("0.00").Substring(0, 2));
            UpdateTimerTxt(min, second);

            if (onlineRewardBtn != null)
            {
                onlineRewardBtn.enabled = false;
                clickTip.gameObject.SetActive(true);
                if (tweenerOnlineRewardBtn.IsPlaying())
                {
                    tweenerOnlineRewardBtn.Pause();
                }
            }

            PlayerPrefs.SetFloat("currentTime", currentTime);
        }
        else 
        {
            if (onlineRewardBtn != null && !onlineRewardBtn.enabled)
            {
                onlineRewardBtn.enabled = true;
                clickTip.gameObject.SetActive(false);
                tweenerOnlineRewardBtn.Play();
            }
            else if (onlineRewardBtn != null && onlineRewardBtn.enabled)
            {
                if (!tweenerOnlineRewardBtn.IsPlaying())
                {
                    tweenerOnlineRewardBtn.Play();
                }
                clickTip.gameObject.SetActive(false);
            }
            if (coolingImage.fillAmount != 1f)
            {
                coolingImage.fillAmount = 1f;
            }
            // When time is up, the stored value is held at unlock_time, so a reload starts in the
            // finished state.
            PlayerPrefs.SetFloat("currentTime", GameConst.unlock_time);
            // The text is rewritten only when it differs, so the finished state sets it once.
            if (onlineRewardTimerTxt.text != "00:00")
            {
                UpdateTimerTxt(0f, 0f);
            }
        }
    }

    /// <summary>
    /// After 0.6 s, increments getFreeAwardNum and grants gold. Random.Range with ints excludes the
    /// upper bound, so the terms span 250–350 and 180–220. For example, a new count of 2 with rolls
    /// 300 and 200 gives 300 + 400 = 700.
    /// </summary>
    private IEnumerator InvokeUpdateGoldTxt()
    {
        yield return new WaitForSeconds(0.6f);

        Singleton<GameData>.Instance.getFreeAwardNum++;
        AccountData.ChangeGold(UnityEngine.Random.Range(250, 351) + UnityEngine.Random.Range(180, 221) * Singleton<GameData>.Instance.getFreeAwardNum);
       
        StopCoroutine(InvokeUpdateGoldTxt());
    }

    private void OnDisable()
    {
        // Removing the handler pairs with the subscription in OnEnable, and pausing keeps the
        // button from shaking while it is hidden.
        tweenerOnlineRewardBtn.Pause();
        Singleton<DelegateMgr>.Instance.updateSkillCoolImg -= UpdateCoolingImage;
    }

    //更新UI上的倒计时, 时间到时显示为00:00
    private void UpdateTimerTxt(float minute, float seconds)
    {
        // Arguments are elapsed time; they are turned into remaining time here. For example, 2:30
        // elapsed with unlock_time 300 gives 150 s remaining, shown as 02:30. An input of 0:00 is
        // passed through as 00:00 once the time is up.
        if (minute != 0 || seconds != 0 || currentTime < GameConst.unlock_time)
        {
            float newTime = minute * 60 + seconds;
            float reDuceTime = GameConst.unlock_time - newTime;
            minute = (int)(reDuceTime / 60);
            seconds = float.Parse((reDuceTime % 60).ToString("0.00").Substring(0, 2));
        }
        // Values of 9 or less get a leading zero, so 2 minutes 5 seconds shows as 02:05.
        if (minute <= 9)
        {
            if (seconds <= 9)
            {
                onlineRewardTimerTxt.text = "0" + minute + ":0" + seconds;
            }
            else
            {
                onlineRewardTimerTxt.text = "0" + minute + ":" + seconds;
            }
            // Only times under ten minutes are saved under "CurTimer"; longer times update the
            // text only.
            PlayerPrefs.SetString("CurTimer", onlineRewardTimerTxt.text);
        }
        else
        {
            if (seconds <= 9)
            {
                onlineRewardTimerTxt.text = minute + ":0" + seconds;
            }
            else
            {
                onlineRewardTimerTxt.text = minute + ":" + seconds;
            }
        }
    }
}
