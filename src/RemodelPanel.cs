/*
 * Car upgrade screen for three attributes: speed, impact and resistance. Each upgrade button
 * checks gold and the level cap GameConst.car_up_max_times, spends AccountData gold and raises the
 * level. RefreshPanel then redraws percentages, levels, costs and button states, and the main
 * panel is told to refresh. A PlayerPrefs counter, curYinDaoIndex, drives a guided step: at value
 * 5 the guide overlay switches to a forced speed upgrade, after which the panel fires dwYinDao
 * once when it closes. Slide elements go back to their recorded positions whenever the panel is
 * disabled.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RemodelPanel : BaseUI
{
    public Button backBtn;
    public Button upSpeedBtn;
    public Button upImpactBtn;
    public Button upResistanceBtn;

    public Button yinDao_backBtn;
    public Button yinDao_upLevelBtn;

    public Text speedAttribute;
    public Text impactAttribute;
    public Text resistanceAttribute;

    public Text speedLevel;
    public Text impactLevel;
    public Text resistanceLevel;

    public Text speedCost;
    public Text impactCost;
    public Text resistanceCost;

    public Text curGoldNum;
    public Text curdiamondNum;

    public GameObject[] slideGroup;

    public GameObject speedUpTip;
    public GameObject impactUpTip;
    public GameObject resistanceUpTip;

    public GameObject[] allNewTipKuang;

    public Sprite maxLevel;

    /// <summary>
    /// Set by the guided upgrade button and consumed once in OnDisable to fire the dwYinDao
    /// delegate.
    /// </summary>
    private bool startDwYinDao;

    /// <summary>
    /// Filled with slideGroup local positions on enable and read back by matching index on disable.
    /// </summary>
    List<Vector3> originPos = new List<Vector3>();

    protected override void OnEnable()
    {
        for(int i = 0;i < allNewTipKuang.Length;i++)
        {
            allNewTipKuang[i].SetActive(false);
        }

        curdiamondNum.text = AccountData.diamondNum.ToString();
        for (int i = 0; i < slideGroup.Length; i++)
        {
            // Recorded so OnDisable can put each slide back where it was when the panel opened.
            originPos.Add(slideGroup[i].transform.localPosition);
        }
        RefreshPanel();


        // Guide step 5 swaps the overlays: the back-button guide is hidden and the upgrade guide
        // is shown.
        if (PlayerPrefs.GetInt("curYinDaoIndex", 0) == 5)
        {
            yinDao_backBtn.transform.parent.gameObject.SetActive(false);
            yinDao_upLevelBtn.transform.parent.gameObject.SetActive(true);
        }
    }

    protected override void OnDisable()
    {
        for (int i = 0; i < slideGroup.Length; i++)
        {
            slideGroup[i].transform.localPosition = originPos[i];
        }


        if (startDwYinDao)
        {
            startDwYinDao = false;
            Singleton<DelegateMgr>.Instance.dwYinDao?.Invoke();
        }
    }

    protected override void Start()
    {
        backBtn.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.CloseUI(this.gameObject);
            Singleton<DelegateMgr>.Instance.backToMainPanel?.Invoke();
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        yinDao_backBtn.onClick.AddListener(() =>
        {
            // Both guide buttons advance the saved step by one and then disable themselves, so
            // each guide action counts for a single click.
            var curIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
            PlayerPrefs.SetInt("curYinDaoIndex", curIndex);
            yinDao_backBtn.enabled = false;
            yinDao_backBtn.transform.parent.gameObject.SetActive(false);
            Singleton<UIMgr>.Instance.CloseUI(this.gameObject);
            Singleton<DelegateMgr>.Instance.backToMainPanel?.Invoke();
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });

        yinDao_upLevelBtn.onClick.AddListener(() =>
        {
            var curIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
            PlayerPrefs.SetInt("curYinDaoIndex", curIndex);

            startDwYinDao = true;

            yinDao_upLevelBtn.enabled = false;

            yinDao_upLevelBtn.transform.parent.gameObject.SetActive(false);
            // The guided upgrade always targets speed. Without enough gold only the tip shows, but
            // the guide step has already advanced by then.
            if (AccountData.gold >= AccountData.SpeedCost())
            {
                UpdateGoldText(-AccountData.SpeedCost());
                AccountData.ChangeGold(-AccountData.SpeedCost());
                AccountData.UpSpeed();

                RefreshPanel();
                Singleton<DelegateMgr>.Instance.refreshMainPanel();
                Singleton<SoundMgr>.Instance.PlaySoundEffect("up");

                UpdateStatus();
            }
            else
            {
                var content = AccountData.language == 0 ? "金币不足" : "Gold not enough";
                Singleton<TipsMgr>.Instance.OpenTips(content, 0);
            }
        });


        upResistanceBtn.onClick.AddListener(UpResistance);
        upImpactBtn.onClick.AddListener(UpImpact);
        upSpeedBtn.onClick.AddListener(UpSpeed);



        RefreshPanel();
        UpdateGoldText();
    }

    protected override void Update()
    {
        // Keyboard shortcuts: B adds 1000 gold, P sets gold to zero, and C resets attributes and
        // segment. Each notifies the main panel, and B and C also redraw this panel.
        if (Input.GetKeyDown(KeyCode.B))
        {
            AccountData.ChangeGold(1000);
            Singleton<DelegateMgr>.Instance.refreshMainPanel?.Invoke();
            RefreshPanel();
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            AccountData.ChangeGold(-AccountData.gold);
            Singleton<DelegateMgr>.Instance.refreshMainPanel?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            AccountData.ResetAttribute();
            AccountData.ResetSegment();
            RefreshPanel();
            Singleton<DelegateMgr>.Instance.refreshMainPanel?.Invoke();
        }
    }

    void RefreshPanel()
    {
        // Shows the current bonus and the next step. For example, with car_speed_up 0.05 and speed
        // level 3: 100 + 3 * 5 = 115, giving "115% +5%" with the increment in red.
        speedAttribute.text = (100f + AccountData.speedLevel * (GameConst.car_speed_up * 100f)) + "% <color=red>+" + (GameConst.car_speed_up * 100f) + "%</color>";
        impactAttribute.text = (100f + AccountData.impactLevel * (GameConst.car_impact_up * 100f)) + "% <color=red>+" + (GameConst.car_impact_up * 100f) + "%</color>";
        resistanceAttribute.text = (100f + AccountData.resistanceLevel * (GameConst.car_resistance_up  * 100f)) + "% <color=red>+" + (GameConst.car_resistance_up * 100f) + "%</color>";



        speedLevel.text = AccountData.speedLevel.ToString();
        impactLevel.text = AccountData.impactLevel.ToString();
        resistanceLevel.text = AccountData.resistanceLevel.ToString();

        speedCost.text = AccountData.SpeedCost().ToString();
        impactCost.text = AccountData.ImpactCost().ToString();
        resistanceCost.text = AccountData.ResistanceCost().ToString();

        // UpdateStatus enables buttons and tips by gold; the cap checks below run afterwards and
        // overwrite each button's enabled state.
        UpdateStatus();


        //满级代码
        if(AccountData.speedLevel >= GameConst.car_up_max_times)
        {
            // At the cap the "+x%" suffix is dropped, the max-level sprite replaces the button
            // image, cost text and icon are hidden, and the button stops accepting clicks.
            speedAttribute.text = (100f + AccountData.speedLevel * (GameConst.car_speed_up * 100f)) + "% ";
            upSpeedBtn.GetComponent<Image>().sprite = maxLevel;

            upSpeedBtn.transform.Find("CostTxt").gameObject.SetActive(false);
            upSpeedBtn.transform.Find("Image").gameObject.SetActive(false);
            speedUpTip.SetActive(false);
            upSpeedBtn.enabled = false;
        }else
        {
            // Below the cap this branch enables the button even when UpdateStatus disabled it for
            // lack of gold; the handler's own gold check still guards the purchase.
            upSpeedBtn.enabled = true;
            upSpeedBtn.transform.Find("CostTxt").gameObject.SetActive(true);
            upSpeedBtn.transform.Find("Image").gameObject.SetActive(true);
        }

        if (AccountData.impactLevel >= GameConst.car_up_max_times)
        {
            impactAttribute.text = (100f + AccountData.impactLevel * (GameConst.car_impact_up * 100f)) + "% ";
            upImpactBtn.GetComponent<Image>().sprite = maxLevel;

            upImpactBtn.transform.Find("CostTxt").gameObject.SetActive(false);
            upImpactBtn.transform.Find("Image").gameObject.SetActive(false);

            impactUpTip.SetActive(false);
            upImpactBtn.enabled = false;
        }else
        {
            upImpactBtn.enabled = true;
            upImpactBtn.transform.Find("CostTxt").gameObject.SetActive(true);
            upImpactBtn.transform.Find("Image").gameObject.SetActive(true);
        }



        if (AccountData.resistanceLevel >= GameConst.car_up_max_times)
        {
            resistanceAttribute.text = (100f + AccountData.resistanceLevel * (GameConst.car_resistance_up * 100f)) + "% ";
            upResistanceBtn.GetComponent<Image>().sprite = maxLevel;

            upResistanceBtn.transform.Find("CostTxt").gameObject.SetActive(false);
            upResistanceBtn.transform.Find("Image").gameObject.SetActive(false);
            resistanceUpTip.SetActive(false);
            upResistanceBtn.enabled = false;
        }else
        {
            upResistanceBtn.enabled = true;
            upResistanceBtn.transform.Find("CostTxt").gameObject.SetActive(true);
            upResistanceBtn.transform.Find("Image").gameObject.SetActive(true);
        }
        // Redraws gold from the stored amount and lets listeners update the upgrade-tip icons.
        UpdateGoldText();
        Singleton<DelegateMgr>.Instance.updateUpTipIcon?.Invoke();
    }

    void UpImpact()
    {
        // Gold and cap are both checked here as well, because RefreshPanel can leave the button
        // enabled when gold is short.
        if (AccountData.gold >= AccountData.ImpactCost() && AccountData.impactLevel < GameConst.car_up_max_times)
        {
            AccountData.ChangeGold(-AccountData.ImpactCost());
            UpdateGoldText(-AccountData.ImpactCost());
            AccountData.UpImpact();

            RefreshPanel();
            Singleton<DelegateMgr>.Instance.refreshMainPanel();
            Singleton<SoundMgr>.Instance.PlaySoundEffect("up");
        }else
        {
            // At exactly the cap a click is ignored silently. Only a gold shortfall below the cap
            // shows the localized tip, where language 0 picks the Chinese text.
            if(AccountData.impactLevel != GameConst.car_up_max_times)
            {
                var content = AccountData.language == 0 ? "金币不足" : "Gold not enough";
                Singleton<TipsMgr>.Instance.OpenTips(content, 1);
            }
        }
    }

    void UpResistance()
    {
        if (AccountData.gold >= AccountData.ResistanceCost() && AccountData.resistanceLevel < GameConst.car_up_max_times)
        {
            UpdateGoldText(-AccountData.ResistanceCost());
            AccountData.ChangeGold(-AccountData.ResistanceCost());
            AccountData.UpResistance();
            RefreshPanel();
            Singleton<DelegateMgr>.Instance.refreshMainPanel();
            Singleton<SoundMgr>.Instance.PlaySoundEffect("up");
        }else
        {
            if(AccountData.resistanceLevel != GameConst.car_up_max_times)
            {
                var content = AccountData.language == 0 ? "金币不足" : "Gold not enough";
                Singleton<TipsMgr>.Instance.OpenTips(content, 1);
            }
        }
    }

    void UpSpeed()
    {
        if (AccountData.gold >= AccountData.SpeedCost() && AccountData.speedLevel < GameConst.car_up_max_times)
        {
            UpdateGoldText(-AccountData.SpeedCost());
            AccountData.ChangeGold(-AccountData.SpeedCost());
            AccountData.UpSpeed();

            RefreshPanel();
            Singleton<DelegateMgr>.Instance.refreshMainPanel();
            Singleton<SoundMgr>.Instance.PlaySoundEffect("up");
        }else
        {
            if(AccountData.speedLevel != GameConst.car_up_max_times)
            {
                var content = AccountData.language == 0 ? "金币不足" : "Gold not enough";
                Singleton<TipsMgr>.Instance.OpenTips(content, 1);
            }
        }
    }

    /// <summary>
    /// Shows stored gold plus an optional delta. Passing the negative cost before ChangeGold shows
    /// the post-purchase balance, and the no-argument call in RefreshPanel rewrites it from the
    /// stored value.
    /// </summary>
    private void UpdateGoldText(int gold = 0)
    {
        curGoldNum.text = (AccountData.gold + gold).ToString();
    }

    /// <summary>
    /// A button and its tip are active exactly when gold covers that attribute's current cost; for
    /// example, 300 gold against costs 200/400/500 leaves only speed enabled.
    /// </summary>
    void UpdateStatus()
    {
        upSpeedBtn.enabled = AccountData.gold >= AccountData.SpeedCost();
        upImpactBtn.enabled = AccountData.gold >= AccountData.ImpactCost();
        upResistanceBtn.enabled = AccountData.gold >= AccountData.ResistanceCost();

        speedUpTip.SetActive(AccountData.gold >= AccountData.SpeedCost());
        impactUpTip.SetActive(AccountData.gold >= AccountData.ImpactCost());
        resistanceUpTip.SetActive(AccountData.gold >= AccountData.ResistanceCost());
        Singleton<DelegateMgr>.Instance.updateUpTipIcon?.Invoke();
    }
}
