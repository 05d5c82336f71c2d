/*
 * Runs the daily task and achievement panel: it builds one row per table entry, switches between
 * the two lists, and tracks a progress bar whose filled segments unlock a task box. Start loads
 * the row and coin prefabs, wires the buttons and DelegateMgr events, and then builds the rows.
 * OnEnable refreshes the tutorial overlays, titles and progress each time the panel opens.
 * Progress, the claimed-box flag and the tutorial step are read from AccountData and PlayerPrefs
 * rather than held here. Two tutorial overlays advance a shared PlayerPrefs index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork;

public class TaskPanel : BaseUI
{
    public Button yinDao_taskBtn;
    public Button yinDao_backBtn;
    public Button backBtn;
    public Button boxIconBtn;
    public Button openTaskBtn;
    public Button openAchieveBtn;
    public Transform taskParentObj;
    public Transform achieveParentObj;
    public Text titleTxt;
    public Text taskTitleTxt;
    public Text achieveTitleTxt;
    public Text goldTxt;
    public Text diamondTxt;
    public Transform goldTargetPoint;
    public Transform dialmondTargetPoint;
    public Sprite[] allBtnBg;
    public GameObject[] curTaskFillAmount;
    public GameObject curTaskExp;
    public GameObject goldFromPoint;
    public GameObject[] allNewTipKuang;//new标识框
    GameObject goldPrefab;
    GameObject dialmondPrefab;
  
    GameObject prefab;
    GameObject prefabAchieve;

    Image openTaskBg;
    Image openAchieveBg;
    /// <summary>
    /// Created once in OnEnable as a paused, endless shake. UpdateTaskFillAmount plays it and the
    /// box click pauses it.
    /// </summary>
    private Tweener tweenerBoxBtn;
    private GameObject boxtipIcon;

    protected override void OnEnable()
    {
        for (int i = 0; i < allNewTipKuang.Length; i++)
        {
            allNewTipKuang[i].SetActive(false);
        }
        if (tweenerBoxBtn == null)
        {
            tweenerBoxBtn = boxIconBtn.transform.DOShakePosition(1,7,10,90,false,true).SetLoops(-1,LoopType.Restart);
            tweenerBoxBtn.Pause();
        }
        //taskPanel的引导
        int yinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);
        // Tutorial step 2 shows the task-button overlay and step 3 the back-button overlay. Any
        // other step leaves both overlays as they were.
        if (yinDaoIndex == 2)
        {
            yinDao_taskBtn.transform.parent.gameObject.SetActive(true);
            yinDao_backBtn.transform.parent.gameObject.SetActive(false);
        }
        else if(yinDaoIndex == 3)
        {
            yinDao_taskBtn.transform.parent.gameObject.SetActive(false);
            yinDao_backBtn.transform.parent.gameObject.SetActive(true);
        }
        // Language 0 picks the Chinese titles; any other value picks the English ones.
        taskTitleTxt.text = AccountData.language == 0 ? "每日任务" : "Everyday task";
        achieveTitleTxt.text = AccountData.language == 0 ? "成就" : "Achieve";
        UpdateTaskFillAmount();
    }
    protected override void Start()
    {
        // These handlers let other code refresh the progress bar and currency labels while the
        // panel exists.
        Singleton<DelegateMgr>.Instance.updateTaskFillAmount += UpdateTaskFillAmount;
        Singleton<DelegateMgr>.Instance.updateGoldTxt_TaskPanel += UpdateGoldTxt;
        Singleton<DelegateMgr>.Instance.updateDiamondTxt_TaskPanel += UpdateDiamondTxt;

        goldTxt.text = AccountData.gold.ToString();
        diamondTxt.text = AccountData.diamondNum.ToString();

        backBtn.onClick.AddListener(() =>
        {
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
            Singleton<UIMgr>.Instance.CloseUI(gameObject);

            Singleton<DelegateMgr>.Instance.backToMainPanel();
        });

        // The prefabs must be loaded before InitPanel_Task and InitPanel_Achievement run below,
        // because both instantiate them and hand the coin prefabs to each row.
        prefab = Resources.Load<GameObject>("Prefabs/UIPrefabs/TaskPrefab");
        prefabAchieve = Resources.Load<GameObject>("Prefabs/UIPrefabs/AchievementPrefab");

        goldPrefab = Resources.Load<GameObject>("Prefabs/UIPrefabs/GoldPrefab");
        dialmondPrefab = Resources.Load<GameObject>("Prefabs/UIPrefabs/DiamondPreafb");

        yinDao_taskBtn.onClick.AddListener(() => {

            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
            int yinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);
            // Advances the tutorial from the task step to the back step, e.g. 2 becomes 3, so a
            // reopened panel shows the back overlay.
            yinDaoIndex += 1;
            PlayerPrefs.SetInt("curYinDaoIndex", yinDaoIndex);
            yinDao_taskBtn.enabled = false;
            yinDao_taskBtn.transform.parent.gameObject.SetActive(false);

            Singleton<DelegateMgr>.Instance.yinDaoAnim_TaskPanel?.Invoke();

            // The back overlay appears at once but stays disabled until HideGoldShowTxtParent
            // enables it one second later.
            yinDao_backBtn.transform.parent.gameObject.SetActive(true);
            yinDao_backBtn.enabled = false;
            AccountData.ChangeTask(0, true);


            Invoke(nameof(HideGoldShowTxtParent), 1f);
        });
        yinDao_backBtn.onClick.AddListener(() => {

            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
            int yinDaoIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);
            yinDaoIndex += 1;
            PlayerPrefs.SetInt("curYinDaoIndex", yinDaoIndex);
            yinDao_backBtn.enabled = false;
            yinDao_backBtn.transform.parent.gameObject.SetActive(false);
            // Restores the gold display that HideGoldShowTxtParent hid during the tutorial.
            goldTxt.transform.parent.gameObject.SetActive(true);
            Singleton<UIMgr>.Instance.CloseUI(gameObject);
            Singleton<DelegateMgr>.Instance.backToMainPanel();
        });

        openTaskBtn.onClick.AddListener(()=> {

            // Each list is shown or hidden through its grandparent object. allBtnBg[0] marks the
            // selected tab and allBtnBg[1] the other one.
            taskParentObj.transform.parent.parent.gameObject.SetActive(true);
            achieveParentObj.transform.parent.parent.gameObject.SetActive(false);
            openAchieveBg.sprite = allBtnBg[1];
            openTaskBg.sprite = allBtnBg[0];
            curTaskExp.SetActive(true);
            titleTxt.text = "任务";
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });
        openAchieveBtn.onClick.AddListener(() => {

            taskParentObj.transform.parent.parent.gameObject.SetActive(false);
            achieveParentObj.transform.parent.parent.gameObject.SetActive(true);
            openAchieveBg.sprite = allBtnBg[0];
            openTaskBg.sprite = allBtnBg[1];
            curTaskExp.SetActive(false);
            titleTxt.text = "成就";
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        // Repeats the fill check from UpdateTaskFillAmount, so the box opens only when every
        // segment is filled and it has not been claimed yet.
        boxIconBtn.onClick.AddListener(()=>{

            bool allExpIsActive = true;
            for (int i = 0; i < curTaskFillAmount.Length; i++)
            {
                if (!curTaskFillAmount[i].activeSelf)
                {
                    allExpIsActive = false;
                    break;
                }
            }

            if (allExpIsActive && AccountData.taskBoxIsGet == 0)
            {
                boxIconBtn.enabled = false;
                //box_1玩家点击领取任务宝箱时
                Tracking.Instance.setEvent("event_2");
                tweenerBoxBtn.Pause();
                AccountData.boxOpenPos = 0;
                // Persisting the claimed flag keeps the box closed on later refreshes, since
                // UpdateTaskFillAmount disables the button whenever the flag is 1.
                AccountData.taskBoxIsGet = 1;
                PlayerPrefs.SetInt("taskBoxIsGet", AccountData.taskBoxIsGet);
                Singleton<UIMgr>.Instance.OpenUI("BoxChouJiang", false);
            }
        });

        InitPanel_Task();
        InitPanel_Achievement();
        // The task list starts visible. The tab image fields are assigned after the listeners are
        // added, which works because those fields are only read on clicks.
        taskParentObj.transform.parent.parent.gameObject.SetActive(true);
        achieveParentObj.transform.parent.parent.gameObject.SetActive(false);
        openTaskBg = openTaskBtn.transform.GetComponent<Image>();
        openAchieveBg = openAchieveBtn.transform.GetComponent<Image>();

        Singleton<DelegateMgr>.Instance.sortOverTask += SortOverTask;
        Singleton<DelegateMgr>.Instance.sortOverAchieve += SortOverAchieve;
    }

    /// <summary>
    /// Creates one row per Table_task entry and gives each its index plus the gold and diamond
    /// prefabs, start point and target points used by its coin animation.
    /// </summary>
    private void InitPanel_Task()
    {
        for (int i = 0; i < Table_task.data.Count; i++)
        {
            GameObject obj = Instantiate(prefab, taskParentObj);

            var prefab_task = obj.GetComponent<TaskPrefab>();
            prefab_task.index = i;
            prefab_task.goldTargetPoint = goldTargetPoint;
            prefab_task.dialmondTargetPoint = dialmondTargetPoint;
            prefab_task.goldPrefab = goldPrefab;
            prefab_task.dialmondPrefab = dialmondPrefab;
            prefab_task.goldFromPoint = goldFromPoint;
            obj.GetComponent<FlyCoinAni>().parent = gameObject;


            Table_task.Data data = Table_task.data[i];
            // A row is hidden once its stored progress equals task_number + 1. For task_number 3,
            // a stored value of 4 hides the row and 3 keeps it shown.
            if (AccountData.GetTask(i) == data.task_number + 1)
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds achievement rows the same way, but never hides any of them.
    /// </summary>
    private void InitPanel_Achievement()
    {
        for (int i = 0; i < Table_achievement.data.Count; i++)
        {
            GameObject obj = Instantiate(prefabAchieve, achieveParentObj);

            var prefab_achieve = obj.GetComponent<AchievePrefab>();
            prefab_achieve.index = i;
            prefab_achieve.goldTargetPoint = goldTargetPoint;
            prefab_achieve.dialmondTargetPoint = dialmondTargetPoint;
            prefab_achieve.goldPrefab = goldPrefab;
            prefab_achieve.dialmondPrefab = dialmondPrefab;
            prefab_achieve.goldFromPoint = goldFromPoint;
            obj.GetComponent<FlyCoinAni>().parent = gameObject;
        }
    }

    private void UpdateGoldTxt(int goldNum)
    {
        goldTxt.text = goldNum.ToString();
    }

    private void UpdateDiamondTxt(int diamondNum)
    {
        diamondTxt.text = diamondNum.ToString();
    }

    /// <summary>
    /// Called one second after the task-overlay click; it hides the gold display and makes the back
    /// overlay clickable.
    /// </summary>
    void HideGoldShowTxtParent()
    {
        goldTxt.transform.parent.gameObject.SetActive(false);
        yinDao_backBtn.enabled = true;
    }

    /// <summary>
    /// Moves each finished row to the end of its list in collection order, so finished rows sit
    /// below the open ones, with the last entry lowest.
    /// </summary>
    void SortOverTask()
    {
        if (AccountData.allOverTaskObj.Count > 0)
        {
            for (int i = 0; i < AccountData.allOverTaskObj.Count; i++)
            {
                AccountData.allOverTaskObj[i].transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Does the same reordering for finished achievement rows.
    /// </summary>
    void SortOverAchieve()
    {
        if (AccountData.allOverAchieveObj.Count > 0)
        {
            for (int i = 0; i < AccountData.allOverAchieveObj.Count; i++)
            {
                AccountData.allOverAchieveObj[i].transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// The segment count comes from PlayerPrefs only when AccountData.GetLoginTime() returns true.
    /// Otherwise it stays 0 and every segment is hidden.
    /// </summary>
    private void UpdateTaskFillAmount()
    {
        int taskOverNumber = 0;
        if (AccountData.GetLoginTime())
        {
            taskOverNumber = PlayerPrefs.GetInt("taskOverNumber", 0);
        }
        if(boxtipIcon == null)
        {
            boxtipIcon = boxIconBtn.transform.Find("tipIcon").gameObject;
        }
        // Segment i is shown when i < taskOverNumber. With three segments and taskOverNumber 2,
        // segments 0 and 1 show and the box stays locked.
        for (int i = 0; i < curTaskFillAmount.Length; i++)
        {
            curTaskFillAmount[i].SetActive(i < taskOverNumber);
        }
        // An empty segment array leaves allExpIsActive true.
        bool allExpIsActive = true;
        for (int i = 0; i < curTaskFillAmount.Length; i++)
        {
            if (!curTaskFillAmount[i].activeSelf)
            {
                allExpIsActive = false;
                break;
            }
        }
        // The shake is only started here, when all segments are full and the box is unclaimed. It
        // is not paused here otherwise.
        if(tweenerBoxBtn!=null)
            if(allExpIsActive == true)
                if (tweenerBoxBtn.IsPlaying()==false && AccountData.taskBoxIsGet == 0)
                 tweenerBoxBtn.Play();
        
        boxtipIcon.SetActive(allExpIsActive);
        boxIconBtn.enabled = allExpIsActive;

        // A claimed box overrides the fill result, keeping the button disabled and the tip icon
        // hidden.
        if(AccountData.taskBoxIsGet == 1)
        {
            boxIconBtn.enabled = false;
            boxtipIcon.SetActive(false);
        }
    }
}
