/*
 * Drives the main hall screen. It shows gold, diamonds, the player's rank badge and the map name,
 * runs the looping sea and background animations, counts down and opens reward boxes, and keeps a
 * 3D car model, its base and a camera under the scene object ModelGroup in step with the chosen
 * car and material. Buttons open other panels through UIMgr. Most refreshes arrive from elsewhere
 * as DelegateMgr callbacks, which OnEnable registers and OnDestroy removes. The yinDao step is
 * stored in PlayerPrefs under curYinDaoIndex; OnEnable, Start and several click handlers read and
 * advance it to decide which yinDao button shows or which panel opens. Box state lives in GameData
 * as the allBoxIndex queue and the boxTimeM/boxTimeS countdown, which InitBox restores,
 * UpdateBoxTimerTxt ticks down and the box button consumes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The class expects a scene object named ModelGroup with children HallCar_0, dizuoHall and
/// HallModelCamera, which Start, UpdateCarMode and SettingHallCarModeState look up by name.
/// </summary>
public class MainPanel : MonoBehaviour
{
    public Button startBtn;
    public Button startBtnN;
    public Button settingBtn;
    public Button skinBtn;
    public Button remodelBtn;
    public Button boxBtn;
    
    public Image segmentImg;
    public Text curDwTxt;
    public Text curMapNameTxt;
    public Image SeaImg;

    public Text goldTxt;

    public Image mask;

    public GaussianBlur gaussian;

    /// <summary>
    /// These objects are hidden when the game starts or another panel takes over, and BackMain
    /// shows them again; every loop over them skips null entries.
    /// </summary>
    public GameObject[] allGameObjects;

    /// <summary>
    /// Update cycles these frames onto SeaImg forwards and then backwards.
    /// </summary>
    public Sprite[] sprites;

    public Button taskBtn;
    public Button achievementBtn; //成就按钮

    public Button yinDao_startGameBtn;
    public Button yinDao_upLevelBtn;
    public Button yinDao_taskBtn;
    public Button yinDao_DwBtn;
    public GameObject yinDaoDw; // 段位引导
    public GameObject dWBgShadow; // 段位阴影

    public GameObject skinBg;
    /// <summary>
    /// Index of the next sea frame Update assigns; it stays within 0 to sprites.Length-1.
    /// </summary>
    private int index;

    public GameObject box; // 宝盒
    public Text boxTimerTxt; // 宝盒时间
    public Text boxIndexTxt; // 宝盒下标

    public Button signinBtn; // 签到

    public GameObject[] dwTipAnim; // 段位提示动画
    public GameObject[] taskEffAnim; // 任务提示动画
    public GameObject[] skinEffAnim; // 皮肤提示动画
    public GameObject[] upTipEffAnim; // 升级提示动画
    public GameObject[] signinEffAnim; // 签到提示动画

    public Text diamondNumTxt;

    /// <summary>
    /// OnEnable and BgAnim index entries 0 to 3 directly, so the array needs at least four layers.
    /// </summary>
    public GameObject[] bgAnim;

    /// <summary>
    /// Whenever the hall car's material is set, this array is indexed by
    /// AccountData.curCarMaterialIndex.
    /// </summary>
    public Material[] allCarMaterials;
    
    /// <summary>
    /// An endless shake on the box button, created in the first OnEnable and afterwards only paused
    /// or played, so every later enable reuses the same tween.
    /// </summary>
    private Tweener tweenerBox;
    
    // 动画
    private float time = 0.1f;
    /// <summary>
    /// The countdown above is in seconds: the first sea frame swaps after 0.1 s and each later one
    /// after 0.2 s. countingUp tells Update whether index is rising or falling.
    /// </summary>
    private bool countingUp = true;

    /// <summary>
    /// Local-space end points for the four background layers' 60-second drifts in BgAnim, one per
    /// layer in array order.
    /// </summary>
    private Vector3 bgAnimTargetPos1 = new Vector3(750, 1334, 0);
    private Vector3 bgAnimTargetPos2 = new Vector3(0, 1334, 0);
    private Vector3 bgAnimTargetPos3 = new Vector3(750, 0, 0);
    private Vector3 bgAnimTargetPos4 = new Vector3(0, 0, 0);
    
    private GameObject shadowObj;
    
//车辆相关 
    private GameObject carMode;
    /// <summary>
    /// Scene objects cached from ModelGroup in Start; carMode is replaced by a newly instantiated
    /// prefab whenever UpdateCarMode gets a different car name.
    /// </summary>
    private GameObject carDiZuo;
    private GameObject hallCamera;
    
    private MeshRenderer curCarMeshRenderer;
    /// <summary>
    /// Local rotation and position of the first hall car, captured in Start and copied onto each
    /// replacement model so swapped cars sit in the same spot.
    /// </summary>
    private Quaternion originRotation;
    private Vector3 originPos;
    
    /// <summary>
    /// Resources folder for hall car prefabs; UpdateCarMode appends AccountData.curLookupCarName,
    /// so Car_3 loads Prefabs/HallPanel/Car_3.
    /// </summary>
    private string hallCarModePath = "Prefabs/HallPanel/";

    private void OnEnable()
    {
        // OnEnable runs on every activation, so the saved upLevelState is reloaded each time
        // before RefreshMain reads it.
        AccountData.upLevelState = PlayerPrefs.GetInt("upLevelState", 0);
        
        // The stored start positions begin as the zero vector. While they are still zero, the
        // layers' current local positions are captured, and every enable then puts the layers back
        // at those positions.
        if (bgAnimInitPos1 == Vector3.zero * -1)
        {
            bgAnimInitPos1 = bgAnim[0].transform.localPosition;
            bgAnimInitPos2 = bgAnim[1].transform.localPosition;
            bgAnimInitPos3 = bgAnim[2].transform.localPosition;
            bgAnimInitPos4 = bgAnim[3].transform.localPosition;
        }

        bgAnim[0].transform.localPosition = bgAnimInitPos1;
        bgAnim[1].transform.localPosition = bgAnimInitPos2;
        bgAnim[2].transform.localPosition = bgAnimInitPos3;
        bgAnim[3].transform.localPosition = bgAnimInitPos4;
        // Shows the hall car at scale 1.5 and local y 1.34, with its camera at depth 90; a scale
        // of 1.5 also enables its SkinModeRote.
        SettingHallCarModeState(true, 90, 1.5f, 1.34f);

        // This is called on every enable; the null checks inside keep the same handlers from being
        // added twice.
        OnRegisterEvents();

        RefreshMain();

        if (tweenerBox == null)
        {
            // Shakes for 1 s with strength 7, vibrato 10 and randomness 90, without snapping and
            // with fade-out, looping forever. It starts paused, and Update plays it only when a
            // box is ready.
            tweenerBox = boxBtn.transform.DOShakePosition(1, 7, 10, 90, false, true)
                .SetLoops(-1, LoopType.Restart);
            tweenerBox.Pause();
        }
        else
        {
            tweenerBox.Pause();
        }

        // Only steps 0, 1 and 4 change the three yinDao buttons here; any other stored step leaves
        // their active state as it was.
        int curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);
        if (curYinDaoIndex == 0)
        {
            yinDao_startGameBtn.transform.parent.gameObject.SetActive(true);
            yinDao_upLevelBtn.transform.parent.gameObject.SetActive(false);
            yinDao_taskBtn.transform.parent.gameObject.SetActive(false);
        }
        else if (curYinDaoIndex == 1)
        {
            yinDao_startGameBtn.transform.parent.gameObject.SetActive(false);
            yinDao_upLevelBtn.transform.parent.gameObject.SetActive(false);
            yinDao_taskBtn.transform.parent.gameObject.SetActive(true);
        }
        else if (curYinDaoIndex == 4)
        {
            yinDao_startGameBtn.transform.parent.gameObject.SetActive(false);
            yinDao_taskBtn.transform.parent.gameObject.SetActive(false);
            yinDao_upLevelBtn.transform.parent.gameObject.SetActive(true);
        }

        // While playEndGetBoxAnim is set, the badge shows one box fewer than allBoxIndex holds
        // (three queued boxes show 2), and the box is hidden when that reduced count is 0.
        if (AccountData.playEndGetBoxAnim)
        {
            boxIndexTxt.text = (GameData.allBoxIndex.Count - 1).ToString();
            box.SetActive(GameData.allBoxIndex.Count - 1 != 0);
        }
        else
        {
            boxIndexTxt.text = GameData.allBoxIndex.Count.ToString();
            box.SetActive(GameData.allBoxIndex.Count != 0);
        }
    }

    private void Start()
    {
        // The sign-in effect is turned on exactly when AccountData.CanSingin() returns false.
        SigninTipEffectAnim(!AccountData.CanSingin());
        // Box data is restored from PlayerPrefs only when playEndGetBoxAnim is clear; otherwise
        // the existing GameData.allBoxIndex is used and the count set in OnEnable stands.
        if (!AccountData.playEndGetBoxAnim)
        {
            InitBox();
            boxIndexTxt.text = GameData.allBoxIndex.Count.ToString();
            box.SetActive(GameData.allBoxIndex.Count != 0);
        }

        // Start runs once per component, so each listener below is added once even though OnEnable
        // repeats.
        startBtn.onClick.AddListener(() =>
        {
            Tracking.Instance.setEvent("event_1");
            foreach (var item in allGameObjects)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }

            mask.gameObject.SetActive(true);
            
            // With no recorded failures the game scene starts through the delegate, which
            // OnRegisterEvents points at StartGoToMainGameScene when it was empty; with one or
            // more failures StrongerPanel opens instead.
            if (AccountData.GetFailCount() < 1)
            {
                Singleton<DelegateMgr>.Instance.startGoToMainGameScene?.Invoke();
            }
            else if (AccountData.GetFailCount() < 2 && Random.Range(0, 100) >= 49)
            {
                Singleton<UIMgr>.Instance.OpenUI("StrongerPanel");
            }
            else
            {
                Singleton<UIMgr>.Instance.OpenUI("StrongerPanel");
            }

            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        startBtnN.onClick.AddListener(() =>
        {
            // Copying curMapIndex into mapPanelShowIndex first makes MapPanel open on the
            // currently selected map.
            AccountData.mapPanelShowIndex = AccountData.curMapIndex;
            Singleton<UIMgr>.Instance.OpenUI("MapPanel");

            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        taskBtn.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.OpenUI("TaskPanel");

            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        yinDao_taskBtn.onClick.AddListener(() =>
        {
            // Advances the stored yinDao step by one. The button is disabled and this panel hidden
            // before TaskPanel opens, so a second click cannot advance the step again.
            int curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
            PlayerPrefs.SetInt("curYinDaoIndex", curYinDaoIndex);
            yinDao_taskBtn.enabled = false;
            gameObject.SetActive(false);
            yinDao_taskBtn.transform.parent.gameObject.SetActive(false);
            Singleton<UIMgr>.Instance.OpenUI("TaskPanel");
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        achievementBtn.onClick.AddListener(() => { Singleton<SoundMgr>.Instance.PlaySoundEffect("click"); });

        signinBtn.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.OpenUI("SingInPanel");
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        // Follows the start button's flow, but first disables and hides this yinDao button;
        // curYinDaoIndex is not changed here.
        yinDao_startGameBtn.onClick.AddListener(() =>
        {
            Tracking.Instance.setEvent("event_1");
            yinDao_startGameBtn.enabled = false;

            yinDao_startGameBtn.transform.parent.gameObject.SetActive(false);
            foreach (var item in allGameObjects)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }

            mask.gameObject.SetActive(true);
            
            if (AccountData.GetFailCount() < 1)
            {
                Singleton<DelegateMgr>.Instance.startGoToMainGameScene?.Invoke();
            }
            else if (AccountData.GetFailCount() < 2 && Random.Range(0, 100) >= 49)
            {
                Singleton<UIMgr>.Instance.OpenUI("StrongerPanel");
            }
            else
            {
                Singleton<UIMgr>.Instance.OpenUI("StrongerPanel");
            }

            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        boxBtn.onClick.AddListener(() =>
        {
            // A box opens only when the countdown reads 0:00 and at least one box is queued;
            // allBoxIndex[0] is the box being unlocked.
            if (GameData.boxTimeM == 0 && GameData.boxTimeS == 0)
            {
                if (GameData.allBoxIndex.Count > 0)
                {
                    tweenerBox.Pause();
                    // Only a front entry of 1 or 2 is removed; any other value stays at the front
                    // of the queue.
                    if (GameData.allBoxIndex[0] == 1)
                    {
                        GameData.allBoxIndex.RemoveAt(0);
                        AccountData.SaveAllBoxIndex();
                    }
                    else if (GameData.allBoxIndex[0] == 2)
                    {
                        GameData.allBoxIndex.RemoveAt(0);
                        AccountData.SaveAllBoxIndex();
                    }

                    Singleton<DelegateMgr>.Instance.updateBoxIndexTxt?.Invoke();

                    // If another box of type 1 or 2 is next, its countdown restarts at the full
                    // unlock time in whole minutes, so 300 s gives 5:00 once seconds are cleared
                    // below, and the start moment is saved under unLockBoxTime. An empty queue
                    // clears that key.
                    if (GameData.allBoxIndex.Count > 0)
                    {
                        if (GameData.allBoxIndex[0] == 1)
                        {
                            GameData.boxTimeM = GameConst.unlock_gold_time / 60;
                            string time = AccountData.GetCurrentTime();
                            PlayerPrefs.SetString("unLockBoxTime", time);
                        }
                        else if (GameData.allBoxIndex[0] == 2)
                        {
                            GameData.boxTimeM = GameConst.unlock_silver_time / 60;
                            string time = AccountData.GetCurrentTime();
                            PlayerPrefs.SetString("unLockBoxTime", time);
                        }
                    }
                    else
                    {
                        PlayerPrefs.SetString("unLockBoxTime", "");
                    }

                    AccountData.boxOpenPos = 0;
                    Singleton<UIMgr>.Instance.OpenUI("BoxChouJiang");
                }
                else
                {
                    string tiptxt = AccountData.language == 0 ? "当前没有宝箱" : "Have no box";
                    Singleton<TipsMgr>.Instance.OpenTips(tiptxt, 0);
                }
                GameData.boxTimeS = 0;
            }
            else
            {
                // While the countdown runs, a click only opens BoxTipPanel in the NotCanGetBox
                // state; with an empty queue nothing happens.
                if (GameData.allBoxIndex.Count > 0)
                {
                    AccountData.boxCurrentState = BoxCurrentState.NotCanGetBox;
                    Singleton<UIMgr>.Instance.OpenUI("BoxTipPanel");
                }
            }

        });

        remodelBtn.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.OpenUI("RemodelPanel");
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        yinDao_upLevelBtn.onClick.AddListener(() =>
        {
            // Works like the task yinDao button, except this panel stays active while RemodelPanel
            // opens.
            Tracking.Instance.setEvent("event_10");
            int curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
            PlayerPrefs.SetInt("curYinDaoIndex", curYinDaoIndex);
            yinDao_upLevelBtn.enabled = false;
            yinDao_upLevelBtn.transform.parent.gameObject.SetActive(false);
            Singleton<UIMgr>.Instance.OpenUI("RemodelPanel");
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        skinBtn.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.OpenUI("GaragePanel");
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
            // The garage takes over the view, so the hall car, its camera and its base are hidden.
            SettingHallCarModeState(false, 90, 1.5f, 1.34f);
        });

        settingBtn.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.OpenUI("SettingPanel");
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        // The badge's parent and the badge image carry identical handlers, so clicking either has
        // the same effect.
        segmentImg.transform.parent.GetComponent<Button>().onClick.AddListener(() =>
        {
            // The tracking event fires only when every non-null rank effect object is showing.
            if (GetDwTipState())
            {
                Tracking.Instance.setEvent("event_10");
            }

            yinDaoDw.SetActive(false);
            int curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);

            // At yinDao step 6 on level 2, this click completes the step: the shadow hides and the
            // stored step becomes 7.
            if (curYinDaoIndex == 6 && AccountData.CurLevel() == 2)
            {
                dWBgShadow.SetActive(false);
                curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
                PlayerPrefs.SetInt("curYinDaoIndex", curYinDaoIndex);
            }

            Singleton<UIMgr>.Instance.OpenUI("UnLockDwPanel");
        });

        segmentImg.transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (GetDwTipState())
            {
                Tracking.Instance.setEvent("event_10");
            }

            yinDaoDw.SetActive(false);
            int curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);

            if (curYinDaoIndex == 6 && AccountData.CurLevel() == 2)
            {
                dWBgShadow.SetActive(false);
                curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
                PlayerPrefs.SetInt("curYinDaoIndex", curYinDaoIndex);
            }

            Singleton<UIMgr>.Instance.OpenUI("UnLockDwPanel");
        });

        goldTxt.text = AccountData.gold.ToString();
        diamondNumTxt.text = AccountData.diamondNum.ToString();
        // When LoadPlayerDuanWeiImg returns an empty path, the badge keeps the sprite it already
        // has.
        string dwImg = AccountData.LoadPlayerDuanWeiImg();
        if (dwImg != "")
        {
            Sprite sprite = Resources.Load<Sprite>(dwImg);
            segmentImg.sprite = sprite;
            segmentImg.SetNativeSize();
        }

        segmentImg.transform.Find("Text").GetComponent<Text>().text =
            Table_level.data[AccountData.CurLevel()].level_num;

        // The name lookup is clamped at level 31, as in RefreshMain.
        curDwTxt.text = Table_level.data[AccountData.CurLevel() > 31 ? 31 : AccountData.CurLevel()].level_name;

        // Closing the rank yinDao always advances the step by one, whatever the level, and then
        // opens UnLockDwPanel.
        yinDao_DwBtn.onClick.AddListener(() =>
        {
            Debug.Log("关闭段位引导");
            yinDaoDw.SetActive(false);
            dWBgShadow.SetActive(false);
            int curYinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
            PlayerPrefs.SetInt("curYinDaoIndex", curYinDaoIndex);
            Singleton<UIMgr>.Instance.OpenUI("UnLockDwPanel");
        });

        UpdateUpTipIcon();

        // Steps 3 and 5 reopen a pending yinDao panel directly at startup; step 3 also deactivates
        // this panel, as the task yinDao click does.
        int yindaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);
        if (yindaoIndex == 3)
        {
            yinDao_taskBtn.enabled = false;
            gameObject.SetActive(false);
            yinDao_taskBtn.transform.parent.gameObject.SetActive(false);
            OpenOtherUi("TaskPanel");
        }
        else if (yindaoIndex == 5)
        {
            OpenOtherUi("RemodelPanel");
        }
        
        BgAnim();
        
        // The lookup name has the form Car_ followed by the index, and UpdateCarMode loads the
        // hall prefab by this name.
        AccountData.curLookupCarName = "Car_" + AccountData.playerCurCarIndex;
        if (carMode == null)
        {
            // Only the model named HallCar_0 is picked up here, whatever car is selected;
            // UpdateCarMode at the end of Start swaps in the chosen car when the names differ.
            Transform hallCar = GameObject.Find("ModelGroup").transform.Find("HallCar_0");
            if (hallCar != null)
            {
                carMode = hallCar.gameObject;
                curCarMeshRenderer = carMode.transform.GetComponent<MeshRenderer>();
                curCarMeshRenderer.material = allCarMaterials[AccountData.curCarMaterialIndex];
                carMode.name = "HallCar_0";
            }
        }

        if (carDiZuo == null)
        {
            Transform diZuo = GameObject.Find("ModelGroup").transform.Find("dizuoHall");
            if (diZuo != null)
            {
                carDiZuo = diZuo.gameObject;
            }
        }

        if (hallCamera == null)
        {
            // Depth 90 matches the value that UpdateCarMode and SettingHallCarModeState set.
            hallCamera = GameObject.Find("ModelGroup").transform.Find("HallModelCamera").gameObject;
            hallCamera.SetActive(true);
            hallCamera.transform.GetComponent<Camera>().depth = 90;
        }

        if (carMode != null)
        {
            // These are captured before UpdateCarMode replaces the model, so the replacement can
            // copy them.
            originRotation = carMode.transform.localRotation;
            originPos = carMode.transform.localPosition;
            carMode.SetActive(true);
        }

        if (carDiZuo != null)
        {
            carDiZuo.SetActive(true);
        }

        UpdateCarMode("Car_" + AccountData.playerCurCarIndex, true);

        // These three calls bring the rank yinDao overlay, the task effect and the map name in
        // line with saved state at startup.
        DwYinDao();
        TaskTipEffectAnim();
        Singleton<DelegateMgr>.Instance.updateCurrentMapNameTxt?.Invoke(AccountData.curMapIndex);
    }

    private void Update()
    {
        time -= Time.deltaTime;

        if (time <= 0)
        {
            // The frames play back and forth: with four sprites the order is 0,1,2,3,2,1,0,1 and
            // so on. At each end the index is clamped and the direction flips, so a single sprite
            // just repeats frame 0.
            SeaImg.sprite = sprites[index];
            if (countingUp)
            {
                index++;
                if (index >= sprites.Length - 1)
                {
                    index = sprites.Length - 1;
                    countingUp = !countingUp;
                }
            }
            else
            {
                index--;
                if (index <= 0)
                {
                    index = 0;
                    countingUp = !countingUp;
                }
            }

            time = 0.2f;
        }

        // The shake plays only while a box is ready (countdown 0:00 and a non-empty queue) and
        // pauses while the countdown runs; an empty queue at 0:00 leaves it as it is.
        if (GameData.boxTimeM == 0 && GameData.boxTimeS == 0)
        {
            if (GameData.allBoxIndex.Count > 0)
            {
                if (tweenerBox != null && !tweenerBox.IsPlaying())
                {
                    tweenerBox.Play();
                }
            }
        }
        else
        {
            if (tweenerBox != null && tweenerBox.IsPlaying())
            {
                tweenerBox.Pause();
            }
        }

        // Pressing T opens the box reward panel directly, with boxOpenPos 0 as the box button
        // sets.
        if (Input.GetKeyDown(KeyCode.T))
        {
            AccountData.boxOpenPos = 0;
            Singleton<UIMgr>.Instance.OpenUI("BoxChouJiang");
        }
    }

    private void OnDestroy()
    {
        // Handlers are removed only on destroy, so a disabled panel still receives DelegateMgr
        // callbacks.
        OnRemoveEvents();
    }

    #region [注册监听事件]

    /// <summary>
    /// Each handler is added only when its delegate is empty, so repeated OnEnable calls never
    /// stack duplicates, and this panel is not added to a delegate that already has a listener.
    /// </summary>
    private void OnRegisterEvents()
    {
        if (Singleton<DelegateMgr>.Instance.refreshMainPanel == null)
        {
            Singleton<DelegateMgr>.Instance.refreshMainPanel += RefreshMain;
        }

        if (Singleton<DelegateMgr>.Instance.backToMainPanel == null)
        {
            Singleton<DelegateMgr>.Instance.backToMainPanel += BackMain;
        }

        if (Singleton<DelegateMgr>.Instance.updateGoldTxt == null)
            Singleton<DelegateMgr>.Instance.updateGoldTxt += UpdateGoldTxt;

        if (Singleton<DelegateMgr>.Instance.updateBoxTimerTxt == null)
            Singleton<DelegateMgr>.Instance.updateBoxTimerTxt += UpdateBoxTimerTxt;

        if (Singleton<DelegateMgr>.Instance.updateUpTipIcon == null)
            Singleton<DelegateMgr>.Instance.updateUpTipIcon += UpdateUpTipIcon;
        
        if (Singleton<DelegateMgr>.Instance.updatePlayerDwIcon == null)
            Singleton<DelegateMgr>.Instance.updatePlayerDwIcon += UpdatePlayerDwIcon;

        if (Singleton<DelegateMgr>.Instance.updateBoxIndexTxt == null)
            Singleton<DelegateMgr>.Instance.updateBoxIndexTxt += UpdateBoxIndexTxt;

        if (Singleton<DelegateMgr>.Instance.getBoxUpdateGoldTxt == null)
            Singleton<DelegateMgr>.Instance.getBoxUpdateGoldTxt += InvokeUpdateGoldTxtAnim;

        if (Singleton<DelegateMgr>.Instance.updateDiamondNumTxt == null)
            Singleton<DelegateMgr>.Instance.updateDiamondNumTxt += UpdateDiamondNumTxt;

        if (Singleton<DelegateMgr>.Instance.openSkinPanel == null)
            Singleton<DelegateMgr>.Instance.openSkinPanel += OpenSkinPanel;

        if (Singleton<DelegateMgr>.Instance.startGoToMainGameScene == null)
            Singleton<DelegateMgr>.Instance.startGoToMainGameScene += StartGoToMainGameScene;
        
        if (Singleton<DelegateMgr>.Instance.settingHallCarModeState == null)
        {
            Singleton<DelegateMgr>.Instance.settingHallCarModeState += SettingHallCarModeState;
        }
        
        if (Singleton<DelegateMgr>.Instance.updateHallCarMode == null)
        {
            Singleton<DelegateMgr>.Instance.updateHallCarMode += UpdateCarMode;
        }
            
        
        if (Singleton<DelegateMgr>.Instance.updateCurrentMapNameTxt == null)
        {
            Singleton<DelegateMgr>.Instance.updateCurrentMapNameTxt += UpdateMapName;
        }
        

        if (Singleton<DelegateMgr>.Instance.dwYinDao == null)
        {
            Singleton<DelegateMgr>.Instance.dwYinDao += DwYinDao;
        }

        if (Singleton<DelegateMgr>.Instance.dwTipAnim == null)
        {
            Singleton<DelegateMgr>.Instance.dwTipAnim += DwTipEffectAnim;
        }

        if (Singleton<DelegateMgr>.Instance.taskTipAnim == null)
        {
            Singleton<DelegateMgr>.Instance.taskTipAnim += TaskTipEffectAnim;
        }

        if (Singleton<DelegateMgr>.Instance.skinTipAnim == null)
        {
            Singleton<DelegateMgr>.Instance.skinTipAnim += SkinTipEffectAnim;
        }

        if (Singleton<DelegateMgr>.Instance.signinTipAnim == null)
        {
            Singleton<DelegateMgr>.Instance.signinTipAnim += SigninTipEffectAnim;
        }
    }

    private void OnRemoveEvents()
    {
        // Removing a handler that was never added leaves a delegate unchanged, so all nineteen are
        // removed without checks.
        Singleton<DelegateMgr>.Instance.refreshMainPanel -= RefreshMain;
        Singleton<DelegateMgr>.Instance.backToMainPanel -= BackMain;
        Singleton<DelegateMgr>.Instance.updateGoldTxt -= UpdateGoldTxt;
        Singleton<DelegateMgr>.Instance.updateBoxTimerTxt -= UpdateBoxTimerTxt;
        Singleton<DelegateMgr>.Instance.updateUpTipIcon -= UpdateUpTipIcon;
        Singleton<DelegateMgr>.Instance.updatePlayerDwIcon -= UpdatePlayerDwIcon;
        Singleton<DelegateMgr>.Instance.updateBoxIndexTxt -= UpdateBoxIndexTxt;
        Singleton<DelegateMgr>.Instance.getBoxUpdateGoldTxt -= InvokeUpdateGoldTxtAnim;
        Singleton<DelegateMgr>.Instance.updateDiamondNumTxt -= UpdateDiamondNumTxt;
        Singleton<DelegateMgr>.Instance.openSkinPanel -= OpenSkinPanel;
        Singleton<DelegateMgr>.Instance.startGoToMainGameScene -= StartGoToMainGameScene;
        Singleton<DelegateMgr>.Instance.updateHallCarMode -= UpdateCarMode;
        Singleton<DelegateMgr>.Instance.settingHallCarModeState -= SettingHallCarModeState;

        Singleton<DelegateMgr>.Instance.updateCurrentMapNameTxt -= UpdateMapName;
        
        Singleton<DelegateMgr>.Instance.dwYinDao -= DwYinDao;
        Singleton<DelegateMgr>.Instance.dwTipAnim -= DwTipEffectAnim;
        Singleton<DelegateMgr>.Instance.taskTipAnim -= TaskTipEffectAnim;
        Singleton<DelegateMgr>.Instance.skinTipAnim -= SkinTipEffectAnim;
        Singleton<DelegateMgr>.Instance.signinTipAnim -= SigninTipEffectAnim;
    }

    #endregion

    /// <summary>
    /// 打开其他界面       
    /// </summary>
    /// <param name="name"></param>
    private void OpenOtherUi(string name)
    {
        // Hides the main contents and drops the mask, so the opened panel appears over an empty
        // hall; BackMain undoes the hiding.
        foreach (var item in allGameObjects)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }

        Singleton<UIMgr>.Instance.OpenUI(name);

        if (mask.gameObject.activeSelf)
        {
            mask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    private void BackMain()
    {
        // The panel itself is reactivated as well, because the task yinDao paths deactivate it;
        // the blur is closed last.
        this.gameObject.SetActive(true);
        foreach (var item in allGameObjects)
        {
            if (item != null)
            {
                item.gameObject.SetActive(true);
            }
        }

        gaussian.CloseGaussian();
    }

    /// <summary>
    /// 刷新主界面
    /// </summary>
    private void RefreshMain()
    {
        // The badge number and rank name are taken from the table only when the current level is a
        // key.
        if (Table_level.data.ContainsKey(AccountData.CurLevel()))
        {
            segmentImg.transform.Find("Text").GetComponent<Text>().text =
                Table_level.data[AccountData.CurLevel()].level_num;
            curDwTxt.text = Table_level.data[AccountData.CurLevel() > 31 ? 31 : AccountData.CurLevel()].level_name;
        }

        goldTxt.text = AccountData.gold.ToString();
        diamondNumTxt.text = AccountData.diamondNum.ToString();
        string dwImg = AccountData.LoadPlayerDuanWeiImg();
        if (dwImg != "")
        {
            Sprite sprite = Resources.Load<Sprite>(dwImg);
            segmentImg.sprite = sprite;
            segmentImg.SetNativeSize();
        }

        Text curLevelNum = segmentImg.transform.Find("Text").GetComponent<Text>();

        string lastDwLevelNum = curLevelNum.text;
        curLevelNum.text = Table_level.data[AccountData.CurLevel()].level_num;
        if (lastDwLevelNum != curLevelNum.text)
        {
            Debug.Log(111);
            DwTipEffectAnim();
        }
        else
        {
            DwTipEffectAnim(false);
        }

        // An upLevelState of 1, as reloaded in OnEnable, turns the rank effect on whatever the
        // comparison above decided.
        if (AccountData.upLevelState == 1)
        {
            DwTipEffectAnim();
            Debug.Log(222);
        }
    }

    private void InitBox()
    {
        // Rebuilds the box queue from the allBoxIndex pref, an underscore-joined list where 1_2_1
        // gives [1, 2, 1]; entries that do not parse as integers are dropped.
        GameData.allBoxIndex = new List<int>();
        string boxIndex = PlayerPrefs.GetString("allBoxIndex", "");

        if (boxIndex != "")
        {
            string[] indexs = boxIndex.Split('_');
            foreach (var index in indexs)
            {
                if (int.TryParse(index, out int i))
                {
                    GameData.allBoxIndex.Add(i);
                }
            }

            if (GameData.allBoxIndex.Count > 0)
            {
                if (GameData.allBoxIndex[0] == 1) //金色宝箱
                {
                    // When Get_LeadTime returns -1, the countdown setup is skipped and boxTimeM
                    // and boxTimeS keep their values.
                    long passedTime = AccountData.Get_LeadTime();
                    if (passedTime != -1)
                    {
                        if (GameConst.unlock_gold_time <= passedTime)
                        {
                            AccountData.boxTime = "0_0";
                        }
                        else
                        {
                            long decreaseTime = GameConst.unlock_gold_time - passedTime;
                            //剩余时间 = 解锁总时长 - 已经过去的时间
                            long min = decreaseTime / 60;
                            // For example, 465 s remaining gives 7 minutes and 45 seconds, and
                            // boxTime is stored as 7_45.
                            long s = decreaseTime % 60;
                            AccountData.boxTime = min + "_" + s;
                            GameData.boxTimeM = min;
                            GameData.boxTimeS = s;
                        }
                    }
                }
                else if (GameData.allBoxIndex[0] == 2) //银色宝箱
                {
                    // The silver case repeats the gold logic with the silver unlock time; in both
                    // cases only the box at the front of the queue gets a countdown.
                    long passedTime = AccountData.Get_LeadTime();
                    if (passedTime != -1)
                    {
                        if (GameConst.unlock_silver_time <= passedTime)
                        {
                            AccountData.boxTime = "0_0";
                        }
                        else
                        {
                            long decreaseTime = GameConst.unlock_silver_time - passedTime;
                            long min = decreaseTime / 60;
                            long s = decreaseTime % 60;
                            AccountData.boxTime = min + "_" + s;
                            GameData.boxTimeM = min;
                            GameData.boxTimeS = s;
                        }
                    }
                }
            }
            else
            {
                // A non-empty pref that yields no numbers counts as no box, with a zero timer.
                AccountData.boxTime = "0_0";
            }
        }

        // OnEnable runs before Start, so its registration of UpdateBoxIndexTxt, made when the
        // delegate was empty, is already in place here.
        Singleton<DelegateMgr>.Instance.updateBoxIndexTxt?.Invoke();

        if (boxTimerTxt != null)
        {
            // Minutes and seconds are each padded to two digits: 5 and 3 give 05:03, and 12 and 40
            // give 12:40; minutes of 100 or more print with three digits.
            if (GameData.boxTimeS < 10)
            {
                if (GameData.boxTimeM < 10)
                {
                    boxTimerTxt.text = "0" + GameData.boxTimeM + ":0" + GameData.boxTimeS;
                }
                else
                {
                    boxTimerTxt.text = GameData.boxTimeM + ":0" + GameData.boxTimeS;
                }
            }
            else
            {
                if (GameData.boxTimeM < 10)
                {
                    boxTimerTxt.text = "0" + GameData.boxTimeM + ":" + GameData.boxTimeS;
                }
                else
                {
                    boxTimerTxt.text = GameData.boxTimeM + ":" + GameData.boxTimeS;
                }
            }
        }
    }

    private void UpdateGoldTxt(int gold)
    {
        goldTxt.text = gold.ToString();
    }

    private void UpdateDiamondNumTxt(int diamondNum)
    {
        diamondNumTxt.text = diamondNum.ToString();
    }

    private void UpdateBoxTimerTxt()
    {
        // Each call removes one second, so whatever invokes updateBoxTimerTxt sets the pace.
        // Counting happens only while a box of type 1 or 2 is queued anywhere in the list.
        if (GameData.allBoxIndex.Count > 0)
        {
            if (GameData.allBoxIndex.Contains(1) || GameData.allBoxIndex.Contains(2))
            {
                // Borrow trace: 1:00 becomes 0:59, 0:01 becomes 0:00, and 0:00 stays 0:00, so the
                // countdown never goes negative.
                if (GameData.boxTimeS > 0)
                {
                    GameData.boxTimeS -= 1;
                }
                else if (GameData.boxTimeM > 0)
                {
                    GameData.boxTimeM -= 1;
                    GameData.boxTimeS = 59;
                }


                if (boxTimerTxt != null)
                {
                    if (GameData.boxTimeS < 10)
                    {
                        if (GameData.boxTimeM < 10)
                        {
                            boxTimerTxt.text = "0" + GameData.boxTimeM + ":0" + GameData.boxTimeS;
                        }
                        else
                        {
                            boxTimerTxt.text = GameData.boxTimeM + ":0" + GameData.boxTimeS;
                        }
                    }
                    else
                    {
                        if (GameData.boxTimeM < 10)
                        {
                            boxTimerTxt.text = "0" + GameData.boxTimeM + ":" + GameData.boxTimeS;
                        }
                        else
                        {
                            boxTimerTxt.text = GameData.boxTimeM + ":" + GameData.boxTimeS;
                        }
                    }
                }
            }
        }
        else
        {
            // With an empty queue, any leftover countdown is zeroed and shown as 00:00.
            if (GameData.boxTimeM != 0 || GameData.boxTimeS != 0)
            {
                GameData.boxTimeM = 0;
                GameData.boxTimeS = 0;
                boxTimerTxt.text = "0" + GameData.boxTimeM + ":0" + GameData.boxTimeS;
            }
        }
    }

    /// <summary>
    /// 是否可升级
    /// </summary>
    /// <returns></returns>
    bool UpdateUpTip()
    {
        // No upgrade is offered once all three stats reach car_up_max_times; otherwise the tip
        // shows when gold covers at least one of the three current costs.
        if (AccountData.speedLevel >= GameConst.car_up_max_times &&
            AccountData.impactLevel >= GameConst.car_up_max_times &&
            AccountData.resistanceLevel >= GameConst.car_up_max_times)
        {
            return false;
        }

        bool impact = AccountData.gold >= AccountData.ImpactCost();
        bool resistance = AccountData.gold >= AccountData.ResistanceCost();
        bool speed = AccountData.gold >= AccountData.SpeedCost();

        if (impact || resistance || speed)
        {
            return true;
        }

        return false;
    }

    IEnumerator InvokeUpdateGoldTxt(int goldNum, int goldMultiple)
    {
        // Stores the reward total for BoxTipPanel (100 gold with multiple 3 stores 300), then
        // waits 0.6 s of scaled time before opening the panel.
        AccountData.boxGetGoldNum = goldNum * goldMultiple;
        yield return new WaitForSeconds(0.6f);
        Singleton<UIMgr>.Instance.OpenUI("BoxTipPanel");
        StopCoroutine(InvokeUpdateGoldTxt(0, 0));
    }


    void InvokeUpdateGoldTxtAnim(int goldNum, int goldMultiple)
    {
        // The coroutine runs on this MonoBehaviour, so the panel's GameObject must be active for
        // the delayed BoxTipPanel to appear.
        StartCoroutine(InvokeUpdateGoldTxt(goldNum, goldMultiple));
    }

    private void UpdateUpTipIcon()
    {
        if (upTipEffAnim != null)
        {
            for (int i = 0; i < upTipEffAnim.Length; i++)
            {
                if (upTipEffAnim[i] != null)
                {
                    // Every non-null effect gets the same on or off value from UpdateUpTip, which
                    // is evaluated again for each element.
                    upTipEffAnim[i].SetActive(UpdateUpTip());
                }
            }
        }
    }

    private void UpdatePlayerDwIcon()
    {
        // Unlike RefreshMain, this always turns the rank effect off after updating the badge
        // sprite and number.
        string dwImg = AccountData.LoadPlayerDuanWeiImg();
        if (dwImg != "")
        {
            Sprite sprite = Resources.Load<Sprite>(dwImg);
            segmentImg.sprite = sprite;
            segmentImg.SetNativeSize();
        }
        segmentImg.transform.Find("Text").GetComponent<Text>().text =
            Table_level.data[AccountData.CurLevel()].level_num;
        DwTipEffectAnim(false);
    }

    private void DwTipEffectAnim(bool openIs = true)
    {
        // The default of true applies to direct calls such as DwTipEffectAnim() in RefreshMain;
        // null slots are skipped.
        for (int i = 0; i < dwTipAnim.Length; i++)
        {
            if (dwTipAnim[i] != null)
            {
                dwTipAnim[i].SetActive(openIs);
            }
        }
    }

    private bool GetDwTipState()
    {
        // The result is true only when every non-null effect object is active; an array with no
        // non-null entries also gives true.
        bool state = true;
        for (int i = 0; i < dwTipAnim.Length; i++)
        {
            if (dwTipAnim[i] != null)
            {
                if (!dwTipAnim[i].activeSelf)
                {
                    state = false;
                }
            }
        }

        return state;
    }

    private void TaskTipEffectAnim()
    {
        // The task effect follows AccountData.GetCurTaskState() on each call.
        bool tipOnAndOff = AccountData.GetCurTaskState();
        for (int i = 0; i < taskEffAnim.Length; i++)
        {
            if (taskEffAnim[i] != null)
            {
                taskEffAnim[i].SetActive(tipOnAndOff);
            }
        }
    }

    private void SkinTipEffectAnim(bool openIs = false)
    {
        // Unlike the other effect setters, this one defaults to off.
        for (int i = 0; i < skinEffAnim.Length; i++)
        {
            if (skinEffAnim[i] != null)
            {
                skinEffAnim[i].SetActive(openIs);
            }
        }
    }

    private void SigninTipEffectAnim(bool openIs = true)
    {
        for (int i = 0; i < signinEffAnim.Length; i++)
        {
            if (signinEffAnim[i] != null)
            {
                signinEffAnim[i].SetActive(openIs);
            }
        }
    }

    private void UpdateBoxIndexTxt()
    {
        // Shows the full queue length, unlike the reduced count OnEnable shows while
        // playEndGetBoxAnim is set.
        boxIndexTxt.text = GameData.allBoxIndex.Count.ToString();
        box.SetActive(GameData.allBoxIndex.Count != 0);
    }

    private void StartGoToMainGameScene()
    {
        // Hides the hall car, its camera and its base through the delegate before the scene loads.
        Singleton<DelegateMgr>.Instance.settingHallCarModeState(false, 90,1.5f,1.34f);
        // Per-match counters and lists are reset here and rebuilt in the scene callback once the
        // new scene is ready.
        AccountData.curGamePlayerNums = 0;
        AccountData.allPlayerPaiMing.Clear();
        Singleton<GameData>.Instance.SaveAllPlayerName.Clear();
        AccountData.loadTime = 5f;
        Singleton<DelegateMgr>.Instance.loadPanelAnim?.Invoke();

        int playerIsWin = Random.Range(0, 101);

        AccountData.gameIsOver = false;

        // The scene name is MyMap_ followed by the map index, so map 3 loads MyMap_3.
        Singleton<SceneMgr>.Instance.ChangeScene("MyMap_" + AccountData.curMapIndex, sceneName =>
        {
            int playerNums = AccountData.FromLevelGetPlayerNums();
            
            // Ranking entries are 0 to playerNums-1 in order, and slot 0 is always the player with
            // their nickname.
            for (int i = 0; i < playerNums; i++)
            {
                AccountData.allPlayerPaiMing.Add(i);
                if (i == 0)
                {
                    // 玩家姓名
                    Singleton<GameData>.Instance.SaveAllPlayerName.Add(AccountData.nickName);
                }
                else
                {
                    // Random.Range with ints excludes its upper bound, so with 50 names the ids
                    // drawn are 100001 to 100050. Each draw is independent, so bots can share a
                    // name.
                    int index = Random.Range(0, Table_random_name.data.Count) + 100001;
                    Table_random_name.data.TryGetValue(index, out Table_random_name.Data nameTxt);
                    Singleton<GameData>.Instance.SaveAllPlayerName.Add(nameTxt.content);
                }
            }

            // BattlePanel opens before GameMgr starts the match.
            Singleton<UIMgr>.Instance.OpenUI("BattlePanel");
            Singleton<GameMgr>.Instance.StartGame();
        });
    }

    void SettingShadow()
    {
        shadowObj.SetActive(false);
    }

    void BgAnim()
    {

        // Each layer moves linearly to its own fixed target over 60 s and then restarts from where
        // the tween began, forever.
        bgAnim[0].transform.DOLocalMove(bgAnimTargetPos1, 60)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);

        bgAnim[1].transform.DOLocalMove(bgAnimTargetPos2, 60)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);

        bgAnim[2].transform.DOLocalMove(bgAnimTargetPos3, 60)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);

        bgAnim[3].transform.DOLocalMove(bgAnimTargetPos4, 60)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);
    }

    private void OpenSkinPanel()
    {
        // The skin background is switched on after the main contents are hidden.
        OpenOtherUi("SkinPanel");
        skinBg.SetActive(true);
        Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
    }

    private void UpdateCarMode(string carName, bool carState = false)
    {
        if (carMode != null)
        {
            // Model names are Hall plus the car name, so Car_3 gives HallCar_3, the same name
            // SettingHallCarModeState builds from playerCurCarIndex.
            carName = "Hall" + carName;
            if (carMode.name != carName)
            {
                // The prefab is chosen by AccountData.curLookupCarName, not by the carName
                // argument. It is created under the old model's parent and given the saved local
                // rotation and position; then the old model is destroyed and the new one is
                // renamed from carName.
                GameObject skinCarMode = Instantiate(Resources.Load<GameObject>(hallCarModePath + AccountData.curLookupCarName), carMode.transform.parent, true);
                skinCarMode.transform.localRotation = originRotation;
                skinCarMode.transform.localPosition = originPos;
                skinCarMode.name = "Hall" + AccountData.curLookupCarName;
                skinCarMode.layer = carMode.layer;
                Destroy(carMode);
                carMode = skinCarMode;
                carMode.name = carName;
            }
            
            // The material goes on the root's MeshRenderer, or on the first child's when the root
            // has none.
            curCarMeshRenderer = carMode.transform.GetComponent<MeshRenderer>();
            
            if (curCarMeshRenderer == null)
            {
                curCarMeshRenderer = carMode.transform.GetChild(0).GetComponent<MeshRenderer>();
            }

            curCarMeshRenderer.material = allCarMaterials[AccountData.curCarMaterialIndex];

            // carState defaults to false, so a call with only a name hides the model, the base and
            // the camera.
            carMode.SetActive(carState);
        }

        if (carDiZuo == null)
        {
            Transform diZuo = GameObject.Find("ModelGroup").transform.Find("dizuoHall");
            if (diZuo != null)
            {
                carDiZuo = diZuo.gameObject;
            }
        }

        if (carDiZuo != null)
        {
            carDiZuo.SetActive(carState);
        }

        Camera hallModelCamera = GameObject.Find("ModelGroup").transform.Find("HallModelCamera")
            .GetComponent<Camera>();
        hallModelCamera.depth = 90;
        hallModelCamera.gameObject.SetActive(carState);
    }

    /// <summary>
    /// 设置大厅车模型状态
    /// </summary>
    /// <param name="carState"></param>
    /// <param name="carDepth"></param>
    /// <param name="carScale"></param>
    private void SettingHallCarModeState(bool carState = true, float carDepth = 90f, float carScale = 1.5f,
        float posY = 1.34f, bool diZuoState = true)
    {
        // Nothing happens when ModelGroup is missing; the car is found as HallCar_ followed by
        // playerCurCarIndex.
        GameObject modelGroup = GameObject.Find("ModelGroup");
        if (modelGroup != null)
        {
            Transform tra = modelGroup.transform.Find("HallCar_" + AccountData.playerCurCarIndex);
            if (tra != null)
            {
                GameObject carModel = tra.gameObject;
                if (carModel != null)
                {
                    carModel.SetActive(carState);

                    carModel.transform.localScale =  Vector3.one * carScale;
                    Vector3 vec = carModel.transform.localPosition;
                    vec.y = posY;
                    carModel.transform.localPosition = vec;

                    SkinModeRote skinMode = carModel.transform.GetComponent<SkinModeRote>();
                    // The comparison is exact: only a scale of exactly 1.5 enables SkinModeRote,
                    // and any other scale disables it.
                    if (carScale == 1.5f)
                    {
                        if (skinMode != null)
                        {
                            skinMode.enabled = true;
                        }
                    }
                    else
                    {
                        if (skinMode != null)
                        {
                            skinMode.enabled = false;
                        }
                    }
                }
            }

            Camera hallModelCamera = modelGroup.transform.Find("HallModelCamera").GetComponent<Camera>();
            if (hallModelCamera != null)
            {
                hallModelCamera.gameObject.SetActive(carState);
                hallModelCamera.depth = carDepth;
            }

            if (carDiZuo == null)
            {
                Transform diZuo = GameObject.Find("ModelGroup").transform.Find("dizuoHall");
                if (diZuo != null)
                {
                    carDiZuo = diZuo.gameObject;
                }
            }

            if (carDiZuo != null)
            {
                carDiZuo.SetActive(carState);
                // A diZuoState of false keeps the base hidden even when carState shows the car.
                if (!diZuoState)
                {
                    carDiZuo.SetActive(diZuoState);
                }
            }
        }
    }

    private void UpdateMapName(int mapIndex = 0)
    {
        // The default map 0 applies to direct calls; Start passes the current map index through
        // the delegate.
        curMapNameTxt.text = AccountData.GetCurrentMapName(mapIndex);
    }

    private void DwYinDao()
    {
        // The overlay and shadow appear only at yinDao step 6 on level 2, the same condition the
        // badge click uses to advance the step.
        if (PlayerPrefs.GetInt("curYinDaoIndex", 0) == 6 && AccountData.CurLevel() == 2)
        {
            yinDaoDw.SetActive(true);
            dWBgShadow.SetActive(true);
        }
        else
        {
            yinDaoDw.SetActive(false);
            dWBgShadow.SetActive(false);
        }
    }

    /// <summary>
    /// A zero value marks the four start positions as not yet captured; OnEnable fills them from
    /// the layers on first use.
    /// </summary>
    private Vector3 bgAnimInitPos1 = Vector3.zero * -1;
    private Vector3 bgAnimInitPos2 = Vector3.zero * -1;
    private Vector3 bgAnimInitPos3 = Vector3.zero * -1;
    private Vector3 bgAnimInitPos4 = Vector3.zero * -1;
}
