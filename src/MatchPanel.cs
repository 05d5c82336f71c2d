/*
 * Fake matchmaking screen that fills player slots one at a time before a match starts. OnEnable
 * resets the slots, starts a running clock in Update and a dot-cycling title. PiPeiAnim fills slot
 * 0 with the local nickname and each later slot with a random head and a name from
 * Table_random_name, chaining itself through SettingPlayerInfoNew with a random 0.1–0.4 s wait.
 * Once the slot index reaches AccountData.FromLevelGetPlayerNums, it hides the main panel, closes
 * itself and loads the MapNew scene, whose callback opens BattlePanel and starts the game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;

public class MatchPanel : BaseUI
{
    public Text percent;
    public Text timeTxt;


    public Text[] allPlayerNameTxt;
    public Image[] allPlayerHead;
    public Sprite[] playerHead_AllSprires;

    public Transform playerInfoParent;

    public Text titleTxt;

    float ppTime;
    float timer;
    int curShowInfoIndex;

    int curPlayerNumber = 10;

    int titleIndex;

    MainPanel mainPanel;
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        curShowInfoIndex = 0;

        InitPlayerHeadAndName();
        ppTime = Random.Range(0.1f, 0.4f);
        PiPeiAnim(curShowInfoIndex);
        timer = 0;
        timeTxt.text = "00:00";

        // Looked up after the first PiPeiAnim call; within PiPeiAnim only the finishing branch
        // uses it.
        mainPanel = GameObject.Find("Canvas/MainPanel").GetComponent<MainPanel>();
        mainPanel.mask.gameObject.SetActive(false);
        mainPanel.gaussian.OpenGaussian();

        titleIndex = 0;
        InvokeRepeating("UpdateTitleTxt", 0f, 0.5f);
    }

    protected override void Update()
    {
        base.Update();
        timer += Time.deltaTime;
        // Formats seconds and hundredths, not minutes: 3.5 s becomes "3.50" and shows "03:50", and
        // 12.345 s becomes "12.35" and shows "12:35". The invariant culture keeps '.' as the split
        // character.
        var timerParts = timer.ToString("0.00", CultureInfo.InvariantCulture).Split('.');
        var miao = int.Parse(timerParts[0]);
        if (miao < 10)
        {
            timeTxt.text = "0" + miao + ":" + timerParts[1].Substring(0, 2);
        }
        else
        {
            timeTxt.text = miao + ":" + timerParts[1].Substring(0, 2);
        }
    }

    void SettingPlayerHead()
    {
        for(int i = 0;i < allPlayerHead.Length;i++)
        {
            var sIndex = Random.Range(1, playerHead_AllSprires.Length);
            allPlayerHead[i].sprite = playerHead_AllSprires[sIndex];
        }
    }

    void InitPlayerHeadAndName()
    {
        for (int i = 0; i < allPlayerHead.Length; i++)
        {
            // Sprite 0 is the placeholder; the random picks elsewhere start at index 1, so they
            // never reuse it.
            allPlayerHead[i].sprite = playerHead_AllSprires[0];
        }

        for (int i = 0; i < allPlayerNameTxt.Length; i++)
        {
            allPlayerNameTxt[i].text = "...";
        }
        ShowPlayerInfo();
    }

    IEnumerator SettingPlayerInfoNew()
    {
        yield return new WaitForSeconds(Random.Range(0.1f,0.4f));
        StopCoroutine(SettingPlayerInfoNew());
        curShowInfoIndex++;
        PiPeiAnim(curShowInfoIndex);
    }

    void PiPeiAnim(int curShowInfoIndex)
    {
        // The player count is re-read on every step and serves both as the stop condition and as
        // the denominator of the progress text.
        var curPNum = AccountData.FromLevelGetPlayerNums();

        if (curShowInfoIndex >= curPNum)
        {
            StopCoroutine(SettingPlayerInfoNew());
            mainPanel.gameObject.SetActive(false);
            mainPanel.gaussian.CloseGaussian();
            Singleton<UIMgr>.Instance.CloseUI(this.gameObject);
            Singleton<DelegateMgr>.Instance.loadPanelAnim?.Invoke();
            Singleton<SceneMgr>.Instance.ChangeScene("MapNew", sceneName =>
            {
                InvokeStartGame();

            });
            return;
        }

        if (curShowInfoIndex < curPNum && curShowInfoIndex < allPlayerHead.Length)
        {
            var sIndex = Random.Range(1, playerHead_AllSprires.Length);
            allPlayerHead[curShowInfoIndex].sprite = playerHead_AllSprires[sIndex];
        }
        if (curShowInfoIndex < curPNum && curShowInfoIndex < allPlayerNameTxt.Length)
        {
            if (curShowInfoIndex == 0)
            {
                allPlayerNameTxt[curShowInfoIndex].text = AccountData.nickName;
            }
            else
            {
                // Table keys are assumed to run from 100001 upward without gaps, one per row.
                var curNameIndex = Random.Range(0, Table_random_name.data.Count) + 100001;
                Table_random_name.data.TryGetValue(curNameIndex, out Table_random_name.Data curData);
                allPlayerNameTxt[curShowInfoIndex].text = curData.content;
            }
            // Each name shown is also appended to GameData's SaveAllPlayerName, in slot order.
            Singleton<GameData>.Instance.SaveAllPlayerName.Add(allPlayerNameTxt[curShowInfoIndex].text);
        }
        // Progress is one-based: after filling slot 0 of 8 players it shows "1/8".
        percent.text = (curShowInfoIndex + 1) + "/" + AccountData.FromLevelGetPlayerNums();
        StartCoroutine(SettingPlayerInfoNew());
    }

    void InvokeStartGame()
    {
        Singleton<UIMgr>.Instance.OpenUI("BattlePanel", false);
        Singleton<GameMgr>.Instance.StartGame();
    }

    void SettingPlayerNameAndSave()
    {
        Singleton<GameData>.Instance.SaveAllPlayerName = new List<string>();
        for (int i = 0; i < allPlayerNameTxt.Length; i++)
        {
            if(i == 0)
            {
                allPlayerNameTxt[i].text = AccountData.nickName;
            }else
            {
                allPlayerNameTxt[i].text = "人机" + i + "号";
            }
        }
    }

    void ShowPlayerInfo()
    {
        var curPlayerCount = AccountData.FromLevelGetPlayerNums();
        // allPlayerPaiMing receives every head index from 0, hidden ones included, so its count
        // matches allPlayerHead.Length rather than the player count.
        AccountData.allPlayerPaiMing.Clear();
        for (int i = 0;i < allPlayerHead.Length;i++)
        {
            allPlayerHead[i].gameObject.SetActive(true);
            if (i >= curPlayerCount)
            {
                allPlayerHead[i].gameObject.SetActive(false);
            }
            AccountData.allPlayerPaiMing.Add(i);
        }
    }

    void UpdateTitleTxt()
    {
        // titleTxt.name doubles as the language lookup key. titleIndex 0, 1 and 2 append one, two
        // and three dots and then wrap, driven every 0.5 s by InvokeRepeating.
        if (titleIndex == 0)
        {
            titleTxt.text = AccountData.FromLanguageSettingTxt(titleTxt.name) + ".";
        }
        else if (titleIndex == 1)
        {
            titleTxt.text = AccountData.FromLanguageSettingTxt(titleTxt.name) + "..";
        }else
        {
            titleTxt.text = AccountData.FromLanguageSettingTxt(titleTxt.name) + "...";
        }

        titleIndex++;
        if(titleIndex > 2)
        {
            titleIndex = 0;
        }

        ppTime = Random.Range(0.1f, 0.4f);
    }

    protected override void OnDisable()
    {
        // Stops the repeating title update started in OnEnable, so reopening the panel doesn't
        // stack a second one.
        CancelInvoke("UpdateTitleTxt");
    }
}
