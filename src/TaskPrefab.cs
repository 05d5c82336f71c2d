/*
 * Drives one task row. It shows the reward type and amount, the localized title, and the progress
 * text and bar from Table_task and AccountData, and it picks the claim button's look from the
 * progress and a per-row PlayerPrefs flag. OnEnable refreshes this each time the row is shown.
 * Start does it once more, wires the click handler, hooks the guide delegate for row 0 and
 * registers claimed rows in a shared list for sorting. A claim, by click or through GetTaskGold,
 * sets the flag, pays gold or diamonds, raises the finished-task count and runs the FlyCoinAni
 * effect.
 */
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class TaskPrefab : MonoBehaviour
{

    /// <summary>
    /// Row in Table_task.data and slot in allTaskIcon.
    /// </summary>
    public int index = 0;

    public Sprite[] moneySprites;
    public Image moneyTypeImg;
    public Button receiveBtn;
    public Text receiveTxt;
    public Text moneyNumTxt;
    public Image progressImg;
    public Text titleName;
    public Text progressTxt;
    public Text statusTxt;

    public Transform goldTargetPoint;
    public Transform dialmondTargetPoint;
    public GameObject goldPrefab;
    public GameObject dialmondPrefab;
    public GameObject goldFromPoint;

    //  0:绿 1:黄 2：蓝
    public Sprite[] allIcon;
    /// <summary>
    /// Fetched in Start; both claim paths rewrite its from, prefab and target fields before RunAni.
    /// </summary>
    private FlyCoinAni flyCoinAni;
    //  按钮背景
    private Image receiveBtnBg;
    //  每日任务图标
    public Image taskIcon;
    public Sprite[] allTaskIcon;

    /// <summary>
    /// 1 means this task's reward was already taken.
    /// </summary>
    private int getState = 0;
    public GameObject numberTxt, StatusTxt;

    void OnEnable()
    {
        // Fetched here because Unity runs OnEnable before Start on first activation; Start relies
        // on it and does no lookup of its own.
        if (receiveBtnBg == null)
            receiveBtnBg = receiveBtn.transform.GetComponent<Image>();


        Table_task.Data taskData = Table_task.data[index];
        moneyTypeImg.sprite = taskData.task_money_type == 0 ? moneySprites[0] : moneySprites[1];
        // A task has one target and one reward, with no tiers.
        moneyNumTxt.text = taskData.task_money_number.ToString();
        titleName.text = AccountData.language == 0 ? taskData.task_msg_cn : taskData.task_msg_en;
        progressTxt.text = AccountData.GetTask(index) + "/" + taskData.task_number;
        receiveTxt.text = AccountData.language == 0 ? "领取" : "receive";

        taskIcon.sprite = allTaskIcon[index];

        // The float cast avoids integer division; 5 of 3 gives 1.67, which Image clamps to 1, so
        // the row counts as claimable.
        progressImg.fillAmount = (float)AccountData.GetTask(index) / taskData.task_number;
        if (progressImg.fillAmount < 1)
        {
            receiveBtnBg.sprite = allIcon[1];
            receiveBtn.enabled = true;
        }
        else
        {
            receiveBtnBg.sprite = allIcon[0];
            receiveBtn.enabled = true;
        }

        // The stored flag is only read when GetLoginTime() returns true; otherwise getState keeps
        // the value it already held, which is 0 on a fresh instance.
        if (AccountData.GetLoginTime())
        {
            getState = PlayerPrefs.GetInt("task_" + index, 0);
        }

        if (getState == 1)
        {
            receiveBtnBg.sprite = allIcon[2];
            numberTxt.SetActive(false);
            StatusTxt.SetActive(false);
            receiveBtn.enabled = false;
        }
        else
        {
            numberTxt.SetActive(true);
            StatusTxt.SetActive(true);
            receiveBtn.enabled = true;
        }

        receiveBtnBg.SetNativeSize();
    }

    void Start()
    {
        flyCoinAni = transform.GetComponent<FlyCoinAni>();
        flyCoinAni.fromPosObj = receiveBtn.gameObject;

        Table_task.Data taskData = Table_task.data[index];
        receiveBtn.onClick.AddListener(() =>
        {
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");

            // Both guards read the row's visuals rather than stored data, with sprite 2 standing
            // for claimed.
            if (progressImg.fillAmount < 1)
            {
                Singleton<TipsMgr>.Instance.OpenTips("完成任务即可获得奖励");
                return;
            }

            if (receiveBtnBg.sprite.name == allIcon[2].name)
            {
                Singleton<TipsMgr>.Instance.OpenTips("当前任务已完成");
                return;
            }


            // The flag is saved first, so any later refresh shows the row as claimed.
            PlayerPrefs.SetInt("task_" + index, 1);
            receiveBtnBg.sprite = allIcon[2];
            numberTxt.SetActive(false);
            StatusTxt.SetActive(false);
            receiveBtn.enabled = false;
            // Adds one to the finished-task count kept in AccountData.
            AccountData.UpdateTaskOverNumber(1);
            Singleton<DelegateMgr>.Instance.taskTipAnim?.Invoke();

            // The fly effect starts from goldFromPoint moved onto the button.
            goldFromPoint.transform.position = receiveBtn.transform.position;
            flyCoinAni.fromPosObj = goldFromPoint.gameObject;
            if (taskData.task_money_type == 0)
            {
                //  记录获得的金币
                AccountData.ChangeGold(taskData.task_money_number);
                flyCoinAni.coinObjPrefab = goldPrefab; flyCoinAni.toPosObj = goldTargetPoint.gameObject;
            }
            else
            {
                //  记录获得的钻石
                AccountData.ChangeDiamond(taskData.task_money_number);
                flyCoinAni.coinObjPrefab = dialmondPrefab; flyCoinAni.toPosObj = dialmondTargetPoint.gameObject;
            }


            if (flyCoinAni.fromPosObj != null)
                flyCoinAni.RunAni();

            receiveBtnBg.SetNativeSize();
            // Moves the claimed row to the end of its parent's child list.
            transform.SetAsLastSibling();
            return;

        });


        moneyTypeImg.sprite = taskData.task_money_type == 0 ? moneySprites[0] : moneySprites[1];
        moneyNumTxt.text = taskData.task_money_number.ToString();
        titleName.text = AccountData.language == 0 ? taskData.task_msg_cn : taskData.task_msg_en;
        progressTxt.text = AccountData.GetTask(index) + "/" + taskData.task_number;
        receiveTxt.text = AccountData.language == 0 ? "领取" : "receive";

        progressImg.fillAmount = (float)AccountData.GetTask(index) / taskData.task_number;
        if (progressImg.fillAmount < 1)
        {
            receiveBtnBg.sprite = allIcon[1];
            receiveBtn.enabled = true;
        }
        else
        {
            receiveBtnBg.sprite = allIcon[0];
            receiveBtn.enabled = true;
        }

        // Only row 0 subscribes GetTaskGold to the guide delegate yinDaoAnim_TaskPanel.
        if (index == 0)
        {
            Singleton<DelegateMgr>.Instance.yinDaoAnim_TaskPanel += GetTaskGold;
        }

        if (AccountData.GetLoginTime())
        {
            getState = PlayerPrefs.GetInt("task_" + index, 0);
        }

        if (getState == 1)
        {
            receiveBtnBg.sprite = allIcon[2];
            numberTxt.SetActive(false);
            StatusTxt.SetActive(false);
            receiveBtn.enabled = false;
            // Claimed rows are collected in a shared list that sortOverTask works on; only the row
            // with the last table index fires that delegate.
            AccountData.allOverTaskObj.Add(this.gameObject);
        }
        else
        {
            receiveBtn.enabled = true;
            numberTxt.SetActive(true);
            StatusTxt.SetActive(true);
        }

        receiveBtnBg.SetNativeSize();

        taskIcon.sprite = allTaskIcon[index];

        if (index == Table_task.data.Count - 1)
        {

            Singleton<DelegateMgr>.Instance.sortOverTask?.Invoke();
        }

    }

    private void HideParent()
    {
        // Deactivates this row's own GameObject.
        this.gameObject.SetActive(false);
    }




    /// <summary>
    /// Pays this row's reward without the progress and claimed checks the button makes, then
    /// applies the same claimed look, count increase, reordering and fly effect; reached through
    /// yinDaoAnim_TaskPanel.
    /// </summary>
    private void GetTaskGold()
    {
        Table_task.Data taskData = Table_task.data[index];
        // Sprite 1 is set here and replaced by the claimed sprite 2 later in the same call.
        receiveBtnBg.sprite = allIcon[1];
        PlayerPrefs.SetInt("task_" + index, 1);
        goldFromPoint.transform.position = receiveBtn.transform.position;
        flyCoinAni.fromPosObj = goldFromPoint.gameObject;
        if (taskData.task_money_type == 0)
        {
            //  记录获得的金币
            AccountData.ChangeGold(taskData.task_money_number);
            flyCoinAni.coinObjPrefab = goldPrefab; flyCoinAni.toPosObj = goldTargetPoint.gameObject;
        }
        else
        {
            //  记录获得的钻石
            AccountData.ChangeDiamond(taskData.task_money_number);
            flyCoinAni.coinObjPrefab = dialmondPrefab; flyCoinAni.toPosObj = dialmondTargetPoint.gameObject;
        }


        if (flyCoinAni.fromPosObj != null)
            flyCoinAni.RunAni();
        receiveBtnBg.sprite = allIcon[2];
        numberTxt.SetActive(false);
        StatusTxt.SetActive(false);
        receiveBtn.enabled = false;
        AccountData.UpdateTaskOverNumber(1);

        transform.SetAsLastSibling();
        Singleton<DelegateMgr>.Instance.taskTipAnim?.Invoke();

    }
}
