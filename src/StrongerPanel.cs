/*
 * Shows a panel offering a stat bonus: the background spins, the content scales in, and the labels
 * are filled from the language table using their object names as keys. Claiming goes through
 * DelegateMgr. Receive asks for an ad through strongPanelPlayAD, and ReceiveCallBack grants
 * GameData.Stronger when strongPanelAD fires. Clicking an element tagged StronggerStart, or a
 * strongPanelCloseAD callback, closes the panel and starts the main game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using FrameWork;

public class StrongerPanel : BaseUI, IPointerClickHandler
{
    public Button receiveBtn;
    public Button startBtn;
    public Image bg;
    public GameObject view;
    public Text titleTxt;
    public Text titleMTxt;
    public Text speedTxt;
    public Text impactTxt;
    public Text stabilityTxt;


    protected override void OnEnable()
    {
        bg.transform.DORotate(new Vector3(0, 0, 360), 10, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
        view.transform.DOScale(1, 0.5f).SetEase(Ease.Linear);

        FromLanguageSettingTxt();

        Tracking.Instance.setEvent("event_4");
    }
    protected override void OnDisable()
    {
        // Resetting to half scale lets the next OnEnable grow the view from 0.5 to 1 again.
        view.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        // OnEnable starts the spin again.
        bg.transform.DOKill();
    }
    protected override void Start()
    {
        receiveBtn.onClick.AddListener(Receive);
        // Each handler is added only while its delegate is empty, so a second panel instance never
        // adds a duplicate. The handlers are never removed in this class.
        if (Singleton<DelegateMgr>.Instance.strongPanelAD == null)
        {
            Singleton<DelegateMgr>.Instance.strongPanelAD += ReceiveCallBack;
        }
        if (Singleton<DelegateMgr>.Instance.strongPanelCloseAD == null)
        {
            Singleton<DelegateMgr>.Instance.strongPanelCloseAD += StrongPanelCloseAD;
        }
    }

    void StartGame()
    {
        Singleton<UIMgr>.Instance.CloseUI(gameObject);
        Singleton<DelegateMgr>.Instance.startGoToMainGameScene?.Invoke();
    }

    void Receive()
    {
        // panelType is set before the ad delegate is invoked, so it is already in place for
        // whatever handles strongPanelPlayAD.
        AccountData.panelType = PanelType.StrongPanel;
        Singleton<DelegateMgr>.Instance.strongPanelPlayAD?.Invoke();
    }

    void ReceiveCallBack()
    {
        Singleton<GameData>.Instance.Stronger = true;
        //关闭 每日强化购买任务
        AccountData.ChangeTask(4, false);
        //关闭 商店强化购买成就
        AccountData.ChangeAchieve(4, false);

        Tracking.Instance.setEvent("event_5");
    }

    void StrongPanelCloseAD()
    {
        Singleton<UIMgr>.Instance.CloseUI(gameObject);
        Singleton<DelegateMgr>.Instance.startGoToMainGameScene?.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Start is detected by the tag of the element under the pointer, not by a startBtn
        // listener. startBtn only gets its label in this class.
        if (eventData.pointerEnter.CompareTag("StronggerStart"))
        {
            StartGame();
        }
    }

    void FromLanguageSettingTxt()
    {
        titleTxt.text = AccountData.FromLanguageSettingTxt(titleTxt.name);
        titleMTxt.text = AccountData.FromLanguageSettingTxt(titleMTxt.name);

        speedTxt.text = $"<color=\"#FFFFFF\">{AccountData.FromLanguageSettingTxt(speedTxt.name)}</color><color=\"#FFFC00\"> +50%</color>";
        impactTxt.text = $"<color=\"#FFFFFF\">{AccountData.FromLanguageSettingTxt(impactTxt.name)}</color><color=\"#FFFC00\"> +50%</color>";
        stabilityTxt.text = $"<color=\"#FFFFFF\">{AccountData.FromLanguageSettingTxt(stabilityTxt.name)}</color><color=\"#FFFC00\"> +50%</color>";

        receiveBtn.transform.GetComponentInParent<Text>().text = AccountData.FromLanguageSettingTxt(receiveBtn.transform.parent.name);
        startBtn.transform.GetComponent<Text>().text = AccountData.FromLanguageSettingTxt(startBtn.name);
    }
}
