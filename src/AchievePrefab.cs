/*
 * Drives one achievement row in a list. It reads the row's table entry and the player's current
 * tier, then fills in the reward icon and amount, the localized title, the progress text and bar,
 * and the look of the claim button, using the progress and a per-row PlayerPrefs flag. OnEnable
 * repeats that refresh each time the row is shown. Start does it once more, wires the click
 * handler and registers fully claimed rows in a shared list for sorting. A claim advances the tier
 * through AccountData, pays gold or diamonds and starts the FlyCoinAni effect.
 */
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class AchievePrefab : MonoBehaviour
{
    /// <summary>
    /// Row in Table_achievement.data and AccountData.allAchieveCurIndex, and also the slot in
    /// allAchieveIcon, so all three must hold an entry for it.
    /// </summary>
    public int index = 0;

    //  0:金币   1:钻石
    public Sprite[] moneySprites;
    public Image moneyTypeImg;
    public Button receiveBtn;
    public Text receiveTxt;
    public Text moneyNumTxt;
    public Image progressImg;
    public Text titleName;
    public Text progressTxt;
    public Text statusTxt;

    /// <summary>
    /// Coin sprites fly to one of these two points after a claim, chosen by ach_money_type.
    /// </summary>
    public Transform goldTargetPoint;
    public Transform dialmondTargetPoint;
    public GameObject goldPrefab;
    public GameObject dialmondPrefab;
    public GameObject goldFromPoint;

    //  0:绿 1:黄 2：蓝
    public Sprite[] allIcon;
    /// <summary>
    /// Taken from this same GameObject in Start; the click handler rewrites its from, prefab and
    /// target fields before each RunAni.
    /// </summary>
    private FlyCoinAni flyCoinAni;
    //  按钮背景
    private Image receiveBtnBg;

    //  根据id 读取成就icon
    public Image achieveIcon;
    public Sprite[] allAchieveIcon;

    /// <summary>
    /// Mirrors PlayerPrefs key achieve_&lt;index&gt;; 1 means every tier is claimed and the row
    /// stays greyed.
    /// </summary>
    private int getState = 0;

    public GameObject numberTxt,StatusTxt;

    //  每次打开面板刷新成就数据
    void OnEnable()
    {
        // Fetched here as well as in Start because Unity runs OnEnable before Start when the
        // object is first activated.
        if (receiveBtnBg == null)
            receiveBtnBg = receiveBtn.transform.GetComponent<Image>();

        Table_achievement.Data achieveData = Table_achievement.data[index];
        moneyTypeImg.sprite = achieveData.ach_money_type == 0 ? moneySprites[0] : moneySprites[1];

        // The current tier indexes both ach_money_number and ach_number, so both lists must be at
        // least this long.
        int stageIndex = AccountData.allAchieveCurIndex[index];

        moneyNumTxt.text = achieveData.ach_money_number[stageIndex].ToString();

        string[] titles = AccountData.language == 0 ? achieveData.ach_msg_cn.Split('|') : achieveData.ach_msg_en.Split('|');

        // The target is inserted between the two halves, e.g. a message "A|B" with target 50 shows
        // "A50B"; a message with no '|' has no titles[1] and throws.
        titleName.text = titles[0] + achieveData.ach_number[stageIndex] + titles[1];

        progressTxt.text = AccountData.GetAchieve(index) + "/" + achieveData.ach_number[stageIndex];
        receiveTxt.text = AccountData.language == 0 ? "领取" : "receive";

        // The float cast keeps the ratio fractional, so 3 of 10 gives 0.3 rather than 0; Image
        // clamps fillAmount to 0..1, so progress past the target reads as 1 and counts as
        // claimable.
        progressImg.fillAmount = (float)AccountData.GetAchieve(index) / achieveData.ach_number[stageIndex];
        // Sprite 1 marks in progress and sprite 0 claimable; the button stays clickable either way
        // and the click handler rejects incomplete rows by this same fill test.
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

        // The stored flag overrides the progress look: a fully claimed row gets sprite 2 and a
        // disabled button.
        getState = PlayerPrefs.GetInt("achieve_" + index, 0);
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
        // The three sprites can differ in size, so the button is resized to each new sprite.
        receiveBtnBg.SetNativeSize();
        achieveIcon.sprite = allAchieveIcon[index];

    }


    //  index = 成就Id 
    void Start()
    {
        flyCoinAni = transform.GetComponent<FlyCoinAni>();
        flyCoinAni.fromPosObj = receiveBtn.gameObject;
        if (receiveBtnBg == null)
            receiveBtnBg = receiveBtn.transform.GetComponent<Image>();


        Table_achievement.Data achieveData = Table_achievement.data[index];
        // Captured by the click lambda below, which writes it back after ChangeAchieve, so later
        // clicks in this object's lifetime see the advanced tier rather than this first read.
        int stageIndex = AccountData.allAchieveCurIndex[index];

        receiveBtn.onClick.AddListener(() =>
       {
           Singleton<SoundMgr>.Instance.PlaySoundEffect("click");

           // Both guards read the row's current visuals, not AccountData, so they rely on OnEnable
           // or Start having set those visuals.
           if (progressImg.fillAmount < 1)
           {
               Singleton<TipsMgr>.Instance.OpenTips("当前成就未完成");
               return;
           }

           // Sprite 2 is the claimed look, compared by sprite name.
           if (receiveBtnBg.sprite.name == allIcon[2].name)
           {
               Singleton<TipsMgr>.Instance.OpenTips("当前成就已完成");
               return;
           }

           //  重新刷新达成目标数量   如果成就累计量已经达到最大 标记为已拿取成就
           if (stageIndex >= achieveData.ach_money_number.Count - 1)
           {
               PlayerPrefs.SetInt("achieve_" + index, 1);
           }

           //  累加成就
           int shownIndex = stageIndex;
           AccountData.ChangeAchieve(index, true);
           // The progress text reads the updated tier; the reward paid below is the tier that was shown.
           stageIndex = AccountData.allAchieveCurIndex[index];
           progressTxt.text = AccountData.GetAchieve(index) + "/" + achieveData.ach_number[stageIndex];
           progressImg.fillAmount = (float)AccountData.GetAchieve(index) / achieveData.ach_number[stageIndex];

           // The row is greyed for now even when more tiers remain; OnEnable rebuilds it from the
           // new tier the next time the row is shown.
           receiveBtnBg.sprite = allIcon[2];
           numberTxt.SetActive(false);
           StatusTxt.SetActive(false);
           receiveBtn.enabled = false;

           Singleton<DelegateMgr>.Instance.taskTipAnim?.Invoke();



           // The fly effect starts from goldFromPoint moved onto the button, not from the button
           // itself.
           goldFromPoint.transform.position = receiveBtn.transform.position;
           flyCoinAni.fromPosObj = goldFromPoint.gameObject;
           if (achieveData.ach_money_type == 0)
           {
               //  记录获得的金币
               AccountData.ChangeGold(achieveData.ach_money_number[shownIndex]);
               flyCoinAni.coinObjPrefab = goldPrefab; flyCoinAni.toPosObj = goldTargetPoint.gameObject;
           }
           else
           {
               //  记录获得的钻石
               AccountData.ChangeDiamond(achieveData.ach_money_number[shownIndex]);
               flyCoinAni.coinObjPrefab = dialmondPrefab; flyCoinAni.toPosObj = dialmondTargetPoint.gameObject;
           }


           if (flyCoinAni.fromPosObj != null)
               flyCoinAni.RunAni();

           receiveBtnBg.SetNativeSize();
           // Moves the claimed row to the end of its parent's child list.
           transform.SetAsLastSibling();


       });


        moneyTypeImg.sprite = achieveData.ach_money_type == 0 ? moneySprites[0] : moneySprites[1];

        moneyNumTxt.text = achieveData.ach_money_number[stageIndex].ToString();

        string[] titles = AccountData.language == 0 ? achieveData.ach_msg_cn.Split('|') : achieveData.ach_msg_en.Split('|');

        titleName.text = titles[0] + achieveData.ach_number[stageIndex] + titles[1];

        progressTxt.text = AccountData.GetAchieve(index) + "/" + achieveData.ach_number[stageIndex];
        receiveTxt.text = AccountData.language == 0 ? "领取" : "receive";

        progressImg.fillAmount = (float)AccountData.GetAchieve(index) / achieveData.ach_number[stageIndex];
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

        getState = PlayerPrefs.GetInt("achieve_" + index, 0);

        if (getState == 1)
        {
            receiveBtnBg.sprite = allIcon[2];
            numberTxt.SetActive(false);
            StatusTxt.SetActive(false);
            receiveBtn.enabled = false;
            // Fully claimed rows are added to a shared list that the sort delegate below works on.
            AccountData.allOverAchieveObj.Add(this.gameObject);
        }
        else
        {
            numberTxt.SetActive(true); StatusTxt.SetActive(true);
        }
        receiveBtnBg.SetNativeSize();

        achieveIcon.sprite = allAchieveIcon[index];

        // Only the row holding the last table index fires sortOverAchieve, after its own entry has
        // been added.
        if (index == Table_achievement.data.Count - 1)
        {
            Singleton<DelegateMgr>.Instance.sortOverAchieve?.Invoke();

        }
    }

    //  关闭该任务 (完成时使用） 
    private void HideParent()
    {
        // Deactivates this row's own GameObject.
        this.gameObject.SetActive(false);

    }
}
