/*
 * Runs the race HUD. It builds one ranking row per player slot, resets the timer, clock, tip and
 * kill widgets, and then reacts to DelegateMgr events that re-rank cars, post kill messages, show
 * skill and danger prompts and start the race. rankList is the shared state: list index is the
 * player slot (data.index), and on-screen order is each row's sibling index, with only the first
 * three rows left visible. OnEnable must subscribe and build rankList before
 * GetPlayerNameAndSetting runs, because that method walks rankList. The GO animation calls
 * StartPlayGame, which sets GameData.IsStart; only then does Update count the timer down.
 * OnDisable removes every handler and pauses the looping tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork;

public class BattlePanel : BaseUI
{
    /// <summary>
    /// Cached reference read by Update and the timer code; other methods fetch
    /// Singleton&lt;GameData&gt;.Instance directly.
    /// </summary>
    private readonly GameData gameData = Singleton<GameData>.Instance;
    /// <summary>
    /// Localized label of the timer widget; the whole widget is shown and hidden by toggling this
    /// label's parent object.
    /// </summary>
    public Text time;

    #region 剩余时间
    /// <summary>
    /// Remaining time as whole seconds, truncated from GameData.RetainTime.
    /// </summary>
    public Text timeTxt;
    #endregion

    #region 游戏信息提示
    public GameObject tip;// 眩晕、定身提示绑定
    #endregion

    /// <summary>
    /// Local player's car, found by name in UpdateMyCarAttribute and FromLanguageSettingTxt; stays
    /// null until one of them finds it.
    /// </summary>
    private GameObject player;
    /// <summary>
    /// Accumulates Time.deltaTime so the timer text refreshes once the total passes 0.1s, not every
    /// frame.
    /// </summary>
    private float tickCount = 0;

    [HideInInspector]
    public GameObject img;//玩家身上的对勾标识
    [HideInInspector]
    public Camera uiCamera = null;

    //玩家们排名
    #region 玩家们名字
    public GameObject player_0;
    /// <summary>
    /// Template cloned by InitRankList for each slot that playerParent does not yet hold.
    /// </summary>
    public GameObject playerPre;
    public Transform playerParent;
    /// <summary>
    /// Extra row for the local player, shown when their own ranking row falls outside the visible
    /// top three.
    /// </summary>
    public GameObject playerInfo;
    public GameObject killInfo;//击倒信息
    #endregion

    #region 时钟
    /// <summary>
    /// Clock hand; Update turns it one full turn per second while the timer widget is visible.
    /// </summary>
    public GameObject clockShiZhen;
    /// <summary>
    /// Clock body that shakes during the last six seconds.
    /// </summary>
    public GameObject clock;
    #endregion

    #region BufferIcon
    public GameObject[] buffIcon;
    #endregion

    #region  AllPlayerInfo
    //玩家总数
    public Text curGameNumInfo;

    #endregion

    public GameObject guide;

    //所有玩家榜单Info信息父节点
    public Transform allPlayerInfoParent;
    /// <summary>
    /// Medal sprites for places 1 to 3, indexed by sibling index 0 to 2; UpdateRank and InitPaiMing
    /// need at least three entries.
    /// </summary>
    public Sprite[] qianSanMingSprites;

    /// <summary>
    /// The three stat texts share a pattern: each one's parent panel slides out and back in
    /// UpdateMyCarAttribute.
    /// </summary>
    public Text speedTxt;
    public Text impactTxt;
    public Text resistanceTxt;

    public GameObject gameTip;
    public Text gameTipTxt;

    /// <summary>
    /// Only this object's local x is used, as the slide target for all three stat panels.
    /// </summary>
    public GameObject speedTargetPosX;

    /// <summary>
    /// Rest x of the speed panel, captured before each slide; all three panels return to this same
    /// x.
    /// </summary>
    private float speedInitPosX;
    /// <summary>
    /// Live kill-feed entries; the count places each new entry lower, and entries remove themselves
    /// when their slide ends.
    /// </summary>
    private List<Text> killInfoList = new List<Text>(); //击倒信息集合

    /// <summary>
    /// Pulse tween created once, then paused and resumed rather than killed.
    /// </summary>
    private Tweener timeTxtAnim;

    private Tweener tweenerClock;

    public GameObject carTipIcon;
    /// <summary>
    /// Rebuilt on every enable so that its onComplete hides the icon after each bob sequence.
    /// </summary>
    private Tweener carTipAnim;

    public GameObject killShowBuffPar;
    /// <summary>
    /// Skill sprites, indexed by the index passed to ShowBuffIcon.
    /// </summary>
    public Sprite[] allSkillIcon;

    public GameObject killTip;
    public Image dangerousTip;
    public GameObject joyKillTip;
    /// <summary>
    /// Looping fade of the danger overlay; created once and paused until DangerousTips runs.
    /// </summary>
    private Tweener dangerousAnim;

    /// <summary>
    /// Direction arrow found in Start under a persistent scene object; ShowGuide points it at a
    /// flee point.
    /// </summary>
    private GameObject dicIcon;

    /// <summary>
    /// Index is the player slot, and index 0 is the local player's row (player_0). Rows are
    /// reordered on screen through their sibling index.
    /// </summary>
    List<GameObject> rankList = new List<GameObject>();// 排名存储集合

    private GameObject killIcon;
    private Image killShowBuffKuang;
    private Image curKillIcon;
    /// <summary>
    /// Row count saved on each enable, so other code can read it without a reference to this panel.
    /// </summary>
    public static int getRankListLength;

    /// <summary>
    /// Starts true after OnEnable. UpdateRank clears it when the local player falls outside the top
    /// three while the ranking is still hidden, so that the GO animation then shows playerInfo.
    /// </summary>
    bool playerState;
    /// <summary>
    /// Subscribe first, then create the rows, because GetPlayerNameAndSetting and later handlers
    /// index rankList.
    /// </summary>
    protected override void OnEnable()
    {
        OnRegisterEvents();
        InitRankList();
        getRankListLength = rankList.Count;
        GetPlayerNameAndSetting();
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();

        // Starts as full/full, e.g. "8/8" for eight players; UpdateCurPlayerNumInfo later puts the
        // number of cars still in the race on the left.
        curGameNumInfo.text = AccountData.curGamePlayerNums + "/" + AccountData.curGamePlayerNums;

        // 初始链时间剩余为0
        timeTxt.text = "0";
        time.text = AccountData.FromLanguageSettingTxt(time.name);
        // Before the race starts, the timer widget stays hidden; UpdateTime or StartPlayGame
        // reveals it.
        if (!Singleton<GameData>.Instance.IsStart)
        {
            if (time.transform.parent.gameObject.activeSelf)
            {
                time.transform.parent.gameObject.SetActive(false);
            }
        }
       
        gameTip.SetActive(false);
        gameTipTxt.text = "READY?";
        gameTipTxt.transform.localScale = Vector3.one;

        timeTxt.transform.localScale = Vector3.one;
        timeTxt.color = Color.white;
        // Scales to 1.35 and back every 0.3s without end; it stays paused until the time left
        // drops to 6 seconds or less. Scale and color are reset just above, so a re-enabled panel
        // starts from rest.
        if (timeTxtAnim == null)
        {
            timeTxtAnim = timeTxt.transform.DOScale(Vector3.one*1.35f, 0.3f).SetLoops(-1, LoopType.Yoyo);
            timeTxtAnim.Pause();
        }
        else
        {
            timeTxtAnim.Pause();
        }

        clockShiZhen.transform.rotation = Quaternion.identity;
        if (tweenerClock == null)
        {
            // A 1s shake of strength 3, vibrato 10 and randomness 90, restarted without end; it
            // stays paused until the last six seconds.
            tweenerClock = clock.transform.DOShakePosition(1,3,10,90).SetLoops(-1, LoopType.Restart);
            tweenerClock.Pause();
        }
        else
        {
            tweenerClock.Pause();
        }
        FromLanguageSettingTxt();
        // killIcon and dicIcon are assigned only in Start; until then they are null, hence these
        // checks.
        if (killIcon != null)
        {
            killIcon.SetActive(false);
        }
        

        if (dicIcon != null)
        {
            dicIcon.SetActive(false);
        }

        // (0, -48) is the resting point that the bob tween moves away from and back to.
        carTipIcon.transform.localPosition = Vector2.right * 0 + Vector2.up * -48;
        carTipIcon.SetActive(false);
       // A new tween is created on every enable, in place of the last one. Ten Yoyo loops of 0.35s bob the icon between y =
       // -48 and -68 for 3.5s, and then onComplete hides it.
       carTipAnim?.Kill();
       carTipAnim = carTipIcon.transform.DOLocalMoveY(-68, 0.35f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
        carTipAnim.onComplete = () =>
        {
            carTipIcon.SetActive(false);
        };
        carTipAnim.Pause();

        // GetPlayerNameAndSetting has just activated row 0, so this reads true at this point.
        playerState = rankList[0].activeSelf;
        // The ranking, the info row and the player count stay hidden until the GO animation ends.
        playerInfo.SetActive(false);
        playerParent.gameObject.SetActive(false);
        curGameNumInfo.transform.parent.gameObject.SetActive(false);

        // Both kill-icon images are looked up once, by child name, and then kept.
        if (killShowBuffKuang == null)
        {
            killShowBuffKuang = killShowBuffPar.transform.Find("killShowBuffKuang").GetComponent<Image>();
        }
        if (curKillIcon == null)
        {
            curKillIcon = killShowBuffPar.transform.Find("killShowBuff").GetComponent<Image>();
        }

        killShowBuffPar.SetActive(false);

        killTip.SetActive(false);


        if (dangerousTip.gameObject.activeSelf)
        {
            dangerousTip.gameObject.SetActive(false);
        }
        // Fades the overlay's alpha to 1 and back every 0.5s.
        if (dangerousAnim == null)
        {
            dangerousAnim = dangerousTip.DOFade(1, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
      
        dangerousAnim.Pause();

    }

    protected override void Start()
    {
        // GameObject.Find returns only active objects, so these named objects must be active in
        // the scene when Start runs.
        killIcon = GameObject.Find("killIcon").gameObject;
        killIcon.SetActive(false);
        dicIcon = GameObject.Find("NotDestoryGameObject").transform.Find("DicIcon").gameObject;
        dicIcon.SetActive(false);
        killTip.transform.Find("Text").GetComponent<Text>().text = "松手即可<color=\"#FF6154\">释放道具技能</color>";
        // Pulses the release hint between full and 0.7 scale; ShowBuffIcon kills and restarts this
        // tween when it shows the hint.
        killTip.transform.DOScale(Vector3.one * 0.7f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    #region RankList
    /// <summary>
    /// Rows persist across enables: player_0 is added once, and clones are made only for slots
    /// missing from playerParent. For example, with 1 child and 6 players, clones player_1 to
    /// player_5 are appended. Rows are never removed here.
    /// </summary>
    private void InitRankList()
    {
        if (rankList.Count <= 0)
        {
            rankList.Add(player_0);
        }

        int curGamePlayerNums = AccountData.curGamePlayerNums;//当前游戏玩家数量

        int curPlayer = playerParent.childCount;
        if (curPlayer < curGamePlayerNums)
        {
            for (int i = curPlayer; i < curGamePlayerNums; i++)
            {
                GameObject rankItem = Instantiate(playerPre, playerParent, false);
                rankItem.name = "player_"+i;
                rankList.Add(rankItem);
            }
        }

    }

    #endregion

    /// <summary>
    /// Unsubscribes so that no handler runs on a disabled panel; CancelInvoke stops any Invoke
    /// calls scheduled on this component.
    /// </summary>
    protected override void OnDisable()
    {
        OnRemoveEvents();
        CancelInvoke();

        // These tweens exist because OnEnable created them.
        timeTxtAnim.Pause();
        tweenerClock.Pause();

    }

    /// <summary>
    /// Each subscription here has a matching removal in OnRemoveEvents; a handler added here and
    /// not removed there would stay attached after the panel is disabled.
    /// </summary>
    private void OnRegisterEvents()
    {
        Singleton<DelegateMgr>.Instance.showAttribute += UpdateMyCarAttribute;
        Singleton<DelegateMgr>.Instance.giveTip += GiveTips;
        Singleton<DelegateMgr>.Instance.cancelTip += CancelTips;
        Singleton<DelegateMgr>.Instance.showKillInfo += ShowKillInfo;
        Singleton<DelegateMgr>.Instance.updateRank += UpdateRank;
        Singleton<DelegateMgr>.Instance.updateCurPlayerNumInfo += UpdateCurPlayerNumInfo;
        Singleton<DelegateMgr>.Instance.getNeedPlayer += FromRankListGetPlayer;
        Singleton<DelegateMgr>.Instance.updatePlayPaiMingTxt += UpdatePaiMingTxt;
        Singleton<DelegateMgr>.Instance.showBuffIcon += ShowBuffIcon;
        Singleton<DelegateMgr>.Instance.showGuide += ShowGuide;
        Singleton<DelegateMgr>.Instance.startPlayGame += StartPlayGame;
        Singleton<DelegateMgr>.Instance.showSkillIcon += SkillCDIcon;
        Singleton<DelegateMgr>.Instance.readyGoAnim+= PlayReadyGoAnim;
        Singleton<DelegateMgr>.Instance.hideKillIcon += HideBuffIcon;

        Singleton<DelegateMgr>.Instance.dangerousTipAnim += DangerousTips;
    }

    /// <summary>
    /// Can be called repeatedly: it shows the overlay and starts the fade only if they are not
    /// already active or playing.
    /// </summary>
    private void DangerousTips()
    {
        if (!dangerousTip.gameObject.activeSelf)
        {
            dangerousTip.gameObject.SetActive(true);
        }
        if (!dangerousAnim.IsPlaying())
        {
            dangerousAnim.Play();
        }
    }

    private void OnRemoveEvents()
    {
        Singleton<DelegateMgr>.Instance.showAttribute -= UpdateMyCarAttribute;
        Singleton<DelegateMgr>.Instance.giveTip -= GiveTips;
        Singleton<DelegateMgr>.Instance.showKillInfo -= ShowKillInfo;
        Singleton<DelegateMgr>.Instance.cancelTip -= CancelTips;
        Singleton<DelegateMgr>.Instance.updateRank -= UpdateRank;
        Singleton<DelegateMgr>.Instance.updateCurPlayerNumInfo -= UpdateCurPlayerNumInfo;
        Singleton<DelegateMgr>.Instance.getNeedPlayer -= FromRankListGetPlayer;
        Singleton<DelegateMgr>.Instance.updatePlayPaiMingTxt -= UpdatePaiMingTxt;
        Singleton<DelegateMgr>.Instance.showBuffIcon -= ShowBuffIcon;
        Singleton<DelegateMgr>.Instance.showGuide -= ShowGuide;
        Singleton<DelegateMgr>.Instance.startPlayGame -= StartPlayGame;
        Singleton<DelegateMgr>.Instance.showSkillIcon -= SkillCDIcon;
        Singleton<DelegateMgr>.Instance.readyGoAnim -= PlayReadyGoAnim;
        Singleton<DelegateMgr>.Instance.hideKillIcon -= HideBuffIcon;
        Singleton<DelegateMgr>.Instance.dangerousTipAnim -= DangerousTips;
    }

    protected override void Update()
    {

        // 每0.1秒更新界面上的时间显示
        if (gameData.IsStart)
        {
            tickCount += Time.deltaTime;
            // At 60 fps (deltaTime about 0.0167s), the total passes 0.1 on the seventh frame, at
            // about 0.117s, so the text refreshes a little under nine times a second.
            if (tickCount > 0.1f)
            {
                UpdateTime();
                tickCount = 0.0f;
            }

            if (time.transform.parent.gameObject.activeSelf)
            {
                // Negative z rotation of 360 times deltaTime degrees turns the hand clockwise once
                // per second.
                clockShiZhen.transform.Rotate(new Vector3(0, 0, -(Time.deltaTime * 360)));
            }
        }
        
        // 测试时候减去时间
        if (Input.GetKeyDown(KeyCode.T))
        {
            // Pressing T cuts 15 seconds from the time left; the key is checked whether or not the
            // race has started.
            gameData.RetainTime -= 15;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Pressing E calls ChangeQuality(100f) on the local player's car.
            player.GetComponent<Actor>().ChangeQuality(100f);
        }
    }

    /// <summary>
    /// Keeps the timer widget in step with RetainTime: it shows the widget and whole seconds while
    /// time is left, adds alarm effects at 6 seconds or less, and clamps to 0 and hides the widget
    /// at the end.
    /// </summary>
    void UpdateTime()
    {
        if(gameData.RetainTime > 0)
        {
            if (!time.transform.parent.gameObject.activeSelf)
            {
                //游戏时间动态获取
                time.transform.parent.gameObject.SetActive(true);
                time.text = AccountData.FromLanguageSettingTxt(time.name);
                clockShiZhen.transform.Rotate(Vector3.zero);
            }
            // The cast truncates, so 5.9 seconds shows as "5".
            int second = (int)gameData.RetainTime;
            timeTxt.text = second.ToString();
            // At 6 seconds or less, the pulse, red fade and clock shake start once; the IsPlaying
            // checks stop them from restarting on each tick.
            if (gameData.RetainTime <=6)
            {
                if (!timeTxtAnim.IsPlaying())
                {
                    timeTxtAnim.Play();
                    timeTxt.DOColor(Color.red, 1f);
                }
                if (!tweenerClock.IsPlaying())
                {
                    tweenerClock.Play();
                }
            }
            else
            {
                // Reached if time rises back above 6 seconds; the scale and color are restored
                // only when the pulse was running.
                if (timeTxtAnim.IsPlaying())
                {
                    tweenerClock.Pause();
                    timeTxtAnim.Pause();
                    timeTxt.color = Color.white;
                    timeTxt.transform.localScale = Vector3.one;
                }
                if (tweenerClock.IsPlaying())
                {
                    tweenerClock.Pause();
                }
            }
        }
        // Clamping to 0 stops negative values (e.g. after the T key) from showing as negative
        // seconds.
        if(gameData.RetainTime <= 0)
        {
            if (time.transform.parent.gameObject.activeSelf)
            {
                time.transform.parent.gameObject.SetActive(false);
            }
            gameData.RetainTime = 0;
            int second = (int)gameData.RetainTime;
            timeTxt.text = second.ToString();
        }
    }

    /// <summary>
    /// A red tip is a timed effect warning. Its scale loops tipTime times, and a fixed 5-loop, 1s
    /// fade then hides the tip and clears isFlicker after about 5s. Any other color shows msg as
    /// is; isFlicker stays true and the tip stays up until CancelTips.
    /// </summary>
    void GiveTips(Color color, float tipTime, string msg = "hahn")
    {
        gameData.isFlicker = true;
        tip.SetActive(true);
        tip.transform.localScale = Vector3.one;
        Text text = tip.transform.GetChild(0).GetComponent<Text>();
        // Unity's Color equality is approximate, so a color near pure red also takes this branch.
        if (color == Color.red)
        {
            text.color = color;
            text.text = AccountData.FromLanguageSettingTxt(text.name);
            // Convert.ToInt32 rounds half to even, so a tipTime of 2.5 gives 2 loops and 3.5 gives
            // 4.
            tip.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 1).SetLoops(System.Convert.ToInt32(tipTime), LoopType.Yoyo);
            text.DOFade(0.5f, 1).SetLoops(5, LoopType.Yoyo).onComplete = () =>
            {//道具失效提示
                tip.SetActive(false);
                gameData.isFlicker = false;
                return;
            };
        }
        else
        {
            //道具说明
            text.text = msg;
        }
        // Applies to both branches, so the text always ends up in the requested color.
        text.color = color;
    }

    //危险区提示
    void CancelTips()
    {
        // Clears the tip flag and hides both the tip and the danger overlay, pausing its fade so
        // that DangerousTips can resume it.
        gameData.isTip = false;
        tip.SetActive(false);

        if (dangerousTip.gameObject.activeSelf)
        {
            dangerousTip.gameObject.SetActive(false);
        }
        if (dangerousAnim.IsPlaying())
        {
            dangerousAnim.Pause();
        }

    }

    #region 形象
    /// <summary>
    /// Shows the arrow only when the given map index matches the local car's mapIndex, and turns it
    /// toward FleePoints[|mapIndex - 3|]. For example, map index 1 and map index 5 both use
    /// FleePoints[2]. A null player (car not found yet) hides the arrow.
    /// </summary>
    void ShowGuide(int mapIndex)
    {
        if (player != null && mapIndex == player.GetComponent<Actor>().mapIndex)
        {
            dicIcon.SetActive(true);
            dicIcon.transform.position = player.transform.position;
            Vector3 fleePoint = Singleton<MapMgr>.Instance.FleePoints[Mathf.Abs(mapIndex - 3)];
            dicIcon.transform.LookAt(fleePoint);
        }
        else
        {
            dicIcon.SetActive(false);
        }

    }

    #endregion

    // 获取玩家的名字和品质
    public void GetPlayerNameAndSetting()
    {

        // Resets places to slot order (slot i at place i) before any ranking has happened.
        if (AccountData.allPlayerPaiMing != null && AccountData.allPlayerPaiMing.Count >0)
        {
            for (int i = 0; i < AccountData.allPlayerPaiMing.Count; i++)
            {
                
                AccountData.allPlayerPaiMing[i] = i;
            }
        }
        int maxPlayerNum = AccountData.curGamePlayerNums;
        for (int i = 0; i < maxPlayerNum; i++)
        {
            // Each slot's row must hold children named Text, qualityTxt, paimingTxt and place;
            // Find returns null when one is missing.
            Text playerNameTxt = allPlayerInfoParent.transform.Find("player_" + i + "/Text").GetComponent<Text>();
            Text playerQualityTxt = allPlayerInfoParent.transform.Find("player_" + i + "/qualityTxt").GetComponent<Text>();
            if (i < Singleton<GameData>.Instance.SaveAllPlayerName.Count)
            {
                playerNameTxt.text = Singleton<GameData>.Instance.SaveAllPlayerName[i];
                // Every car starts with the same initial quality, so all rows show equal quality
                // before the first UpdateRank.
                playerQualityTxt.text = GameConst.car_initial_quality.ToString();
            }
            Text paimingTxt = allPlayerInfoParent.transform.Find("player_" + i + "/paimingTxt").GetComponent<Text>();
            Image place = allPlayerInfoParent.transform.Find("player_" + i + "/place").GetComponent<Image>();

            paimingTxt.text = (i + 1).ToString();
            paimingTxt.gameObject.SetActive(true);
            place.gameObject.SetActive(i != 0);
            // The local player's row is under the top three or inactive, so their name, quality
            // and place go into the separate info row instead.
            if (i == 0)
            {
                GameObject myRankItem = allPlayerInfoParent.transform.Find("player_" + i).gameObject;
                if (myRankItem.transform.GetSiblingIndex() > 2 || !myRankItem.activeSelf)
                {
                    if (!playerInfo.activeSelf)
                    {
                        playerInfo.SetActive(true);
                    }
                    for (int j = 0; j < Singleton<GameData>.Instance.CarList.Count; j++)
                    {
                        int carIndex = Singleton<GameData>.Instance.CarList[j].data.index;
                        if (carIndex == 0)
                        {
                            Text playerNameTxt2 = playerInfo.transform.Find("Text").GetComponent<Text>();
                            if (playerNameTxt2 != null)
                            {
                                playerNameTxt2.text = Singleton<GameData>.Instance.SaveAllPlayerName[carIndex] + " " + Singleton<GameData>.Instance.CarList[j].data.Quality;
                            }

                            Text paimingTxt2 = playerInfo.transform.Find("paimingTxt").GetComponent<Text>();
                            if (paimingTxt2 != null)
                            {
                                if (!paimingTxt2.gameObject.activeSelf)
                                {
                                    paimingTxt2.gameObject.SetActive(true);
                                }
                                paimingTxt2.text = (i + 1).ToString();
                            }
                            Image placeX = playerInfo.transform.Find("place").GetComponent<Image>();
                            if (placeX != null)
                            {
                                if (placeX.gameObject.activeSelf)
                                {
                                    placeX.gameObject.SetActive(false);
                                }
                            }

                        }
                    }
                }
                else
                {
                    if (playerInfo.activeSelf)
                    {
                        playerInfo.SetActive(false);
                    }
                }

            }
            // Rank numbers end hidden in this first pass, whatever was set above; only the medal
            // sprites carry over.
            paimingTxt.gameObject.SetActive(false);
            if (i < qianSanMingSprites.Length)
            {
                place.sprite = qianSanMingSprites[i];
            }
        }

        // Rows 0 to 2 are shown in slot order with their medals hidden; every later row is hidden
        // and moved to the end, so at the start only three rows show.
        for (int i = 0; i < rankList.Count; i++)
        {
            rankList[i].SetActive(true);

            if (i >= 3)
            {
                rankList[i].SetActive(false);
                rankList[i].transform.SetAsLastSibling();
            }
            else
            {
                rankList[i].transform.SetSiblingIndex(i);
                allPlayerInfoParent.transform.Find("player_" + i + "/place").GetComponent<Image>().gameObject.SetActive(false);
            }

        }

    }

    //更新排名
    public void UpdateRank()
    {
        // Sorts by descending Quality by negating CompareTo. For example, qualities 30, 50, 40
        // become 50, 40, 30. List.Sort is not stable, so cars with equal quality can swap places
        // between calls.
        Singleton<GameData>.Instance.CarList.Sort((Actor x, Actor y) =>
        {
            return -x.data.Quality.CompareTo(y.data.Quality);
        });
        int playerIndex = 0;
        for (int i = 0; i < Singleton<GameData>.Instance.CarList.Count; i++)
        {
            // data.index is the player slot and also indexes rankList, allPlayerPaiMing and
            // SaveAllPlayerName. It must stay below rankList.Count, because rankList[carIndex] has no
            // bounds check.
            int carIndex = Singleton<GameData>.Instance.CarList[i].data.index;
            if (carIndex < AccountData.allPlayerPaiMing.Count)
            {
                // Records the car's place, starting at 0, under its slot, so other code can look
                // up a slot's current place.
                AccountData.allPlayerPaiMing[carIndex] = i;
            }
            GameObject rankItem = rankList[carIndex];
            if (rankItem != null)
            {
                Text playerNameTxt = rankItem.transform.Find("Text").GetComponent<Text>();
                Text playerQualityTxt = rankItem.transform.Find("qualityTxt").GetComponent<Text>();
                if (!rankItem.activeSelf)
                {
                    rankItem.SetActive(true);
                }
                if (carIndex < Singleton<GameData>.Instance.SaveAllPlayerName.Count)
                {
                    playerNameTxt.text = Singleton<GameData>.Instance.SaveAllPlayerName[carIndex]+"";
                    playerQualityTxt.text = Singleton<GameData>.Instance.CarList[i].data.Quality + "";
                }
                // The local player's row animates when its place changes: its background squashes
                // to zero width in 0.15s, the row moves, and the background grows back. Because
                // the move is deferred, the loops below still read row 0's old sibling index
                // during this call.
                if (carIndex == 0 && rankItem.transform.GetSiblingIndex() != i)
                {
                    // Only one car has slot 0, so only one closure reads this shared variable.
                    playerIndex = i;
                    GameObject playerBg = rankItem.transform.Find("BG").gameObject;
                    playerBg.transform.DOScaleX(0, 0.15f).onComplete = () =>
                    {
                        rankItem.transform.SetSiblingIndex(playerIndex);
                        playerBg.transform.DOScaleX(1, 0.15f);
                    };
                }
                else
                {
                    rankItem.transform.SetSiblingIndex(i);
                }
            }

        }
        

        // Active rows below third place show their number, e.g. sibling index 4 shows "5". The top
        // three get a medal sprite instead, except that the local player's row shows a medal only
        // in first place. Inactive rows move to the end.
        for (int j = 0; j < rankList.Count; j++)
        {
            if (rankList[j] != null)
            {
                if (rankList[j].activeSelf)
                {
                    Text paiming = rankList[j].transform.Find("paimingTxt").GetComponent<Text>();
                    Image myPlace = rankList[j].transform.Find("place").GetComponent<Image>();

                    int siblingIndex = rankList[j].transform.GetSiblingIndex();
                    if (siblingIndex > 2)
                    {

                        paiming.text = (siblingIndex + 1) + "";
                        paiming.gameObject.SetActive(true);
                        myPlace.gameObject.SetActive(false);
                    }
                    else
                    {
                        paiming.gameObject.SetActive(false);
                        myPlace.sprite = qianSanMingSprites[siblingIndex];

                        if (j == 0 && siblingIndex != 0)
                        {
                            myPlace.gameObject.SetActive(false);
                        }
                        else
                        {
                            myPlace.gameObject.SetActive(true);
                        }
                    }
                }
               
                if (!rankList[j].activeSelf)
                {
                    rankList[j].transform.SetAsLastSibling();
                }
            }
        }
        // Shows a number on every active row except the one in first place. This loop indexes
        // rankList by the count of allPlayerPaiMing, so that count must not exceed rankList.Count.
        for (int i = 0; i < AccountData.allPlayerPaiMing.Count; i++)
        {
            if (rankList[i] != null)
            {
                if (rankList[i].activeSelf)
                {
                    int siblingIndex = rankList[i].transform.GetSiblingIndex();
                    Text paimingTxtN = rankList[i].transform.Find("paimingTxt").GetComponent<Text>();

                    paimingTxtN.gameObject.SetActive(siblingIndex != 0);
                    paimingTxtN.text = (siblingIndex + 1).ToString(); 
                }
            }
        }
        for (int i = 0; i < rankList.Count; i++)
        {
            int siblingIndex = rankList[i].transform.GetSiblingIndex();
            if (i == 0)
            {
                // The local player is below third place: the info row takes their place number,
                // name and quality. If the ranking is still hidden, only playerState is cleared,
                // so that the GO animation shows the info row later.
                if (siblingIndex > 2)
                {
                    if (playerParent.gameObject.activeSelf)
                    {
                        playerInfo.SetActive(true);
                    }
                    else
                    {
                        playerState = false;
                    }
                    for (int j = 0; j < Singleton<GameData>.Instance.CarList.Count; j++)
                    {
                        int index = Singleton<GameData>.Instance.CarList[j].data.index;
                        if (index == 0)
                        {
                            Text paimingTxt = playerInfo.transform.Find("paimingTxt").GetComponent<Text>();
                            paimingTxt.text = (siblingIndex + 1).ToString();
                            paimingTxt.gameObject.SetActive(true);
                            Text playerNameTxt = playerInfo.transform.Find("Text").GetComponent<Text>();
                            playerNameTxt.text = Singleton<GameData>.Instance.SaveAllPlayerName[index]+"";
                            Text playerQualityTxt = playerInfo.transform.Find("qualityTxt").GetComponent<Text>();
                            playerQualityTxt.text = Singleton<GameData>.Instance.CarList[j].data.Quality + "";
                        }
                    }
                }
                else
                {
                    if (playerInfo.activeSelf)
                    {
                        playerInfo.SetActive(false);
                    }
                }
            }
            // Trims the list back to three visible rows after every re-rank.
            if (siblingIndex > 2)
            {
                rankList[i].SetActive(false);
                rankList[i].transform.SetAsLastSibling();
            }
        }
    }

    //更新属性面板
    public void UpdateMyCarAttribute()
    {
        // The car is found by joining the car name prefix and the current car index. Panels slide
        // out at 0s, 0.5s and 1s, each over 1s. When the third arrives, at 2s, the return slides
        // start with delays of 3, 3.5 and 4s, so the panels are back by about 6s, 6.5s and 7s.
        Debug.Log("属性动画");
        player = GameObject.Find(AccountData.gamePlayerCarName + AccountData.playerCurCarIndex);
        CarData data = player.GetComponent<Player>().data;
        speedTxt.text = "<color=\"#FFFFFF\">" + AccountData.FromLanguageSettingTxt(speedTxt.name) + "</color><color=\"#F1E30F\">+" + data.Speed + "</color>";
        impactTxt.text = "<color=\"#FFFFFF\">" + AccountData.FromLanguageSettingTxt(impactTxt.name) + "</color><color=\"#F1E30F\">+" + data.Impact + "</color>";
        resistanceTxt.text = "<color=\"#FFFFFF\">" + AccountData.FromLanguageSettingTxt(resistanceTxt.name) + "</color><color=\"#F1E30F\">+" + data.Resistance + "</color>";

        // A call made while the panels are still away from their rest position captures the moved
        // x here.
        speedInitPosX = speedTxt.transform.parent.localPosition.x;
        speedTxt.transform.parent.DOLocalMoveX(speedTargetPosX.transform.localPosition.x, 1, false);
        impactTxt.transform.parent.DOLocalMoveX(speedTargetPosX.transform.localPosition.x, 1, false).SetDelay(0.5f);
        resistanceTxt.transform.parent.DOLocalMoveX(speedTargetPosX.transform.localPosition.x, 1, false).SetDelay(1).onComplete = () =>
          {
              speedTxt.transform.parent.DOLocalMoveX(speedInitPosX, 1, false).SetDelay(3);
              impactTxt.transform.parent.DOLocalMoveX(speedInitPosX, 1, false).SetDelay(3.5f);
              resistanceTxt.transform.parent.DOLocalMoveX(speedInitPosX, 1, false).SetDelay(4);

          };
    }
    /// <summary>
    /// Transform 转换为RectTransform
    /// </summary>
    public RectTransform ConvetToRecttransform(Transform transform)
    {
        // The as cast gives null when the transform is not a RectTransform.
        return transform as RectTransform;
    }

    /// <summary>
    /// Puts every row back in slot order: rows 0 to 2 are shown with medals, and later rows are
    /// hidden with their numbers set.
    /// </summary>
    public void InitPaiMing()
    {
        for (int i = 0; i < rankList.Count; i++)
        {
            if (i >= 3)
            {
                rankList[i].SetActive(false);
            }
            else
            {
                rankList[i].SetActive(true);
            }
            rankList[i].transform.SetSiblingIndex(i);
            Text paimingText = rankList[i].transform.Find("paimingTxt").GetComponent<Text>();
            Image place = rankList[i].transform.Find("place").GetComponent<Image>();
            if (i > 2)
            {
                paimingText.text = (i + 1) + "";
                paimingText.gameObject.SetActive(true);
                place.gameObject.SetActive(false);
            }
            else
            {
                paimingText.gameObject.SetActive(false);
                place.sprite = qianSanMingSprites[i];
                place.gameObject.SetActive(true);
            }
        }
    }

    //击倒信息
    private void ShowKillInfo(Actor killer, Actor victim)
    {
        // Each entry is a fresh clone under this panel, starting at x 482 and y = Screen.height /
        // 3 - count * 2 * row height. For example, at 1080 px high with 40 px rows, the second
        // entry starts at 360 - 160 = 200. It slides off the left edge over 10s and then destroys
        // itself.
        Text kill = Instantiate(killInfo, transform).GetComponentInChildren<Text>();
        killInfoList.Add(kill);
        Transform t = kill.transform.parent;
        RectTransform rect = t as RectTransform;
        //击倒自己，所以是自杀
        if (killer == null)
        {
            kill.text = "<color=\"#FFF962\">" + victim.data.Name + "</color><color=\"#FFFFFF\">自杀了</color>";
        }
        else if (killer.data.Name == AccountData.nickName)
        {
            kill.text = "<color=\"#FF6262\">" + killer.data.Name + "</color><color=\"#FFFFFF\">" + AccountData.FromLanguageSettingTxt(kill.name) + "</color><color=\"#FFF962\">" + victim.data.Name + "</color>";
        }
        else
        {
            kill.color = Color.white;
            kill.text = killer.data.Name + AccountData.FromLanguageSettingTxt(kill.name) + victim.data.Name;

        }
        t.localPosition = new Vector3(482, Screen.height / 3f - killInfoList.Count * 2 * rect.rect.height);
        t.DOLocalMove(new Vector3(-Screen.width - rect.rect.width, t.localPosition.y),10).onComplete = () =>
       {
           Destroy(kill.gameObject);
           killInfoList.Remove(kill);
       };
    }

    #region 开局准备提示
    /// <summary>
    /// "GO!!!" grows to 1.5 scale over 1s and then shrinks to 0.7 over 0.7s. At about 1.7s the
    /// ranking, count, car tip and skill icon appear and StartPlayGame starts the race.
    /// </summary>
    void GameTipAnim()
    {
        gameTip.SetActive(true);
        Singleton<SoundMgr>.Instance.PlaySoundEffect("ready_go");
        gameTipTxt.text = "GO!!!";

        gameTipTxt.transform.DOScale(1.5f, 1f).onComplete = () =>
           {
               gameTipTxt.transform.DOScale(0.7f, 0.7f).onComplete = () =>
                {
                    playerParent.gameObject.SetActive(true);
                    playerInfo.SetActive(!playerState);
                    curGameNumInfo.transform.parent.gameObject.SetActive(true);
                    carTipIcon.SetActive(true);
                    carTipAnim.Play();
                    gameTip.SetActive(false);
                    StartPlayGame();
                    if (Singleton<GameData>.Instance.Stronger)
                    {
                        UpdateMyCarAttribute();//速度显示
                    }
                    SkillCDIcon();
                };
            };
    }

    #endregion

    #region 准备动画
    /// <summary>
    /// Handler for the readyGoAnim event.
    /// </summary>
    void PlayReadyGoAnim()
    {
        GameTipAnim();
    }

    #endregion
    //玩家总数量
    private void UpdateCurPlayerNumInfo()
    {
        // Shows cars remaining over the starting count, e.g. "5/8".
        curGameNumInfo.text = Singleton<GameData>.Instance.CarList.Count + "/" + AccountData.curGamePlayerNums;
    }
    //根据排名顺序获取需要的玩家游戏体
    GameObject FromRankListGetPlayer(int index)
    {
        // Returns the row for a player slot, or null when the slot is past the end of the list.
        if (index < rankList.Count)
        {
            return rankList[index];
        }
        return null;
    }

    /// <summary>
    /// Closes the gap left by a removed row. Every row below it moves up one place, and its label
    /// is set to the new place, counted from 1.
    /// </summary>
    void UpdatePaiMingTxt(GameObject role)
    {
        // Read before any row moves, so the comparison uses the removed row's original place.
        int curIndex = role.transform.GetSiblingIndex();

        for (int i = 0; i < rankList.Count; i++)
        {
            int siblingIndex = rankList[i].transform.GetSiblingIndex();
            if (siblingIndex > curIndex)
            {
                rankList[i].transform.Find("paimingTxt").GetComponent<Text>().text = siblingIndex + "";
                rankList[i].transform.SetSiblingIndex(siblingIndex - 1);
            }
        }
    }

    //玩家切换语言
    void FromLanguageSettingTxt()
    {
        // Refreshes text that comes from the language table, keyed by each label's object name.
        // The car may not exist yet on enable, hence the null checks before the stat texts.
        time.text = AccountData.FromLanguageSettingTxt(time.name);

        player = GameObject.Find(AccountData.gamePlayerCarName + AccountData.playerCurCarIndex);
        if (player != null)
        {
            if (player.GetComponent<Player>() != null)
            {
                CarData data = player.GetComponent<Player>().data;
                if (data != null)
                {
                    speedTxt.text = "<color=\"#FFFFFF\">" + AccountData.FromLanguageSettingTxt(speedTxt.name) + "</color><color=\"#F1E30F\">+" + data.Speed + "</color>";
                    impactTxt.text = "<color=\"#FFFFFF\">" + AccountData.FromLanguageSettingTxt(impactTxt.name) + "</color><color=\"#F1E30F\">+" + data.Impact + "</color>";
                    resistanceTxt.text = "<color=\"#FFFFFF\">" + AccountData.FromLanguageSettingTxt(resistanceTxt.name) + "</color><color=\"#F1E30F\">+" + data.Resistance + "</color>";
                }
            }
        }

    }

    #region 击倒动画 

    /// <summary>
    /// Frame fade, created on the first show: alpha goes to 0 and back every 0.5s.
    /// </summary>
    Tweener tweenerKillIcon;
    /// <summary>
    /// 击倒动画效果
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    private void ShowBuffIcon( int index, GameObject obj)
    {

        // Acts only while the panel is hidden, so a second call before HideBuffIcon does not
        // change the sprite. PlayerPrefs.GetInt returns 0 for a missing key, so the release hint
        // shows until the first HideBuffIcon stores 1. DOKill stops the old scale tweens so that
        // the restarted loops do not stack.
        if (!killShowBuffPar.activeSelf)
        {
            killShowBuffPar.SetActive(true);

            if (tweenerKillIcon == null)
            {
                tweenerKillIcon = killShowBuffKuang.DOFade(0, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
            if (!tweenerKillIcon.IsPlaying())
            {
                tweenerKillIcon.Play();
            }
            curKillIcon.sprite = allSkillIcon[index];
            if (PlayerPrefs.GetInt("KillTip") == 0)
            {
                killTip.SetActive(true);
                killTip.transform.DOKill();
                killTip.transform.DOScale(Vector3.one * 0.7f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
            joyKillTip.SetActive(true);
            joyKillTip.transform.localScale = Vector3.one;
            joyKillTip.transform.DOKill();
            joyKillTip.transform.DOScale(Vector3.one * 1.2f, 0.7f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
   
    }

    /// <summary>
    /// Hides the skill panel, pauses the frame fade and stores the flag that keeps the release hint
    /// hidden on later shows.
    /// </summary>
    private void HideBuffIcon()
    {
        if (killShowBuffPar.activeSelf)
        {
            killShowBuffPar.SetActive(false);
            if (tweenerKillIcon != null)
            {
                if (tweenerKillIcon.IsPlaying())
                {
                    tweenerKillIcon.Pause();
                }
            }
            PlayerPrefs.SetInt("KillTip", 1);
            if (killTip.activeSelf)
            {
                killTip.SetActive(false);
            }
            joyKillTip.SetActive(false);
        }
    }

    #endregion

    #region 挑战赛开局动画
    /// <summary>
    /// Sets IsStart, which Update needs before it counts the timer down. It then enables each saved
    /// enemy's Enemy component and starts every BehaviorTree on it, shows the timer with the
    /// current whole seconds and plays the start sound.
    /// </summary>
    private void StartPlayGame()
    {
        Singleton<GameData>.Instance.IsStart = true;

        for (int i = 0; i < Singleton<GameData>.Instance.saveAllEnemy.Count; i++)
        {
            Singleton<GameData>.Instance.saveAllEnemy[i].transform.GetComponent<Enemy>().enabled = true;
            BehaviorDesigner.Runtime.BehaviorTree[] allTree = Singleton<GameData>.Instance.saveAllEnemy[i].transform.GetComponents<BehaviorDesigner.Runtime.BehaviorTree>();
            for (int j = 0; j < allTree.Length; j++)
            {
                allTree[j].EnableBehavior();
                allTree[j].Start();
                allTree[j].enabled = true;
            }
        }

        time.text = AccountData.FromLanguageSettingTxt(time.name);
        int second = (int)gameData.RetainTime;
        timeTxt.text = second.ToString();
        if (!time.transform.parent.gameObject.activeSelf)
        {
            time.transform.parent.gameObject.SetActive(true);
        }
        Singleton<SoundMgr>.Instance.PlaySoundEffect("start");
    }
    /// <summary>
    /// killIcon comes from Start, so this needs Start to have run first.
    /// </summary>
    void SkillCDIcon()
    {
        killIcon.SetActive(true);
    }

    #endregion
}
