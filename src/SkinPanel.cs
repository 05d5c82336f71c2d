/*
 * Runs a Unity UI panel for previewing, unlocking and buying paint skins for the car named in
 * AccountData.curLookupCarName. OnEnable makes the scene's preview model match that car and reads
 * its lock flag and skin-ownership string from PlayerPrefs; InitPanel and UpdateSkinImage then
 * fill labels and icons from Table_car. Start, which Unity runs once after the first OnEnable,
 * wires the buttons: skin buttons go to LookUpSkin and BuySkin, and the unlock button opens a
 * confirm panel whose yes button charges gold or diamonds. Car and skin choices share
 * materialIndex, a flat index of car number times five plus skin slot, and ToBack hides the
 * preview and leaves the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using FrameWork;

public class SkinPanel : BaseUI
{
    public Button skinBackBtn;
    public Button closeBtn;
    public Button UnilockBtn;
    public Button bgBtn;
    public Image unLockGoldIcon;

    /// <summary>
    /// Indexed by the car's car_money_type in InitPanel, so it needs one sprite per currency type
    /// used in the table.
    /// </summary>
    public Sprite[] unLockGoldSprites;

    public GameObject skinCarModel;
    public GameObject skinCamera;

    public Text goldNumTxt;
    public Text dialmondNumTxt;
    public Text carNameTxt;

    /// <summary>
    /// Flat list of paint materials with five consecutive entries per car: car n, slot s is entry
    /// n*5+s, so car 2 slot 3 is entry 13. Any car number whose block runs past the end makes the
    /// lookups throw.
    /// </summary>
    public List<Material> Car_02_Materials = new List<Material>();

    public Image[] allSkinImages;
    public Image[] allSkinMoneyIcon;
    /// <summary>
    /// Indexed by each carSkin_moneyType_list value, so it maps a skin's currency type to its icon.
    /// </summary>
    public Sprite[] allSkinMoneyType;
    /// <summary>
    /// Same five-per-car layout as Car_02_Materials; UpdateSkinImage skips slots that fall past its
    /// end.
    /// </summary>
    public Sprite[] allSkinSprites;
    public Text[] allSkinGoldTxt;

    /// <summary>
    /// A locked car uses the entry at its car_money_type, and an unlocked car always uses entry 2,
    /// so at least three sprites are needed.
    /// </summary>
    public Sprite[] lockBtnSprites;

    public GameObject lockIcon;

    public Button[] allSkinBtns;

    public Button tipIconBtn;
    /// <summary>
    /// Entry 0 is toggled by tipIconBtn; entry 1 is the unlock confirmation and must have TipText,
    /// yesBtn and NoBtn children.
    /// </summary>
    public GameObject[] allTipPanel;

    public GameObject penqiBg;
    public Transform penqiBgTargetPoint;
    public Transform penqiBgInitPoint;

    public GameObject[] allNewTipKuang;

    /// <summary>
    /// Captured once, when OnEnable first finds the scene model; reused for every replacement model
    /// and restored on the model by ToBack.
    /// </summary>
    private Quaternion originRotation;
    private Vector3 originPos;

    /// <summary>
    /// Skin slot 0 to 4 of the car being viewed; it is what gets passed to
    /// AccountData.ChangeCurCarMaterialIndex.
    /// </summary>
    private int curSkinIndex = 0;

    /// <summary>
    /// Found lazily under ModelGroup; when absent, the panel works without it.
    /// </summary>
    private GameObject carDiZuo;

    private MeshRenderer curCarMeshRenderer;

    /// <summary>
    /// Flat index into Car_02_Materials; materialIndex % 5 gives the slot, so 12 means car 2, slot
    /// 2.
    /// </summary>
    private int materialIndex = 0;
    private int carIDIndex = 0;

    #region 组件
    private Image unLockBtnImage;
    private Text unLockGoldTxt;
    private Text lockGoldTxt;
    #endregion

    /// <summary>
    /// Refreshed from PlayerPrefs on every enable and cleared by a successful unlock; LookUpSkin
    /// and BuySkin only commit changes while it is false.
    /// </summary>
    private bool carLocked;
    /// <summary>
    /// One character per skin slot, '1' owned and '0' not; the default "10000" owns only slot 0. It
    /// is indexed up to allSkinBtns.Length - 1, so it must be at least that long.
    /// </summary>
    private string skinState;

    /// <summary>
    /// Resources folder of car prefabs; the car name is appended to form the load path.
    /// </summary>
    private string skinCarModePath = "Prefabs/SkinPanel/";

    #region BaseFunc
    protected override void OnEnable()
    {
        // Every opening starts with all new-tip frames hidden.
        for (int i = 0; i < allNewTipKuang.Length; i++)
        {
            allNewTipKuang[i].SetActive(false);
        }

        // A stored value of 0 means the car has not been bought, so carLocked is true while the car
        // is locked.
        carLocked = PlayerPrefs.GetInt(AccountData.curLookupCarName, 0) == 0;

        // First opening: the model is taken from ModelGroup/Car_0 and its local pose is saved
        // before anything replaces it.
        if (skinCarModel == null)
        {
            skinCarModel = GameObject.Find("ModelGroup").transform.Find("Car_0").gameObject;
            originRotation = skinCarModel.transform.localRotation;
            originPos = skinCarModel.transform.localPosition;

            // A different car is shown by loading its prefab, giving it the old model's parent,
            // local pose and layer, then destroying the old one; the slot is reset to 0.
            if (skinCarModel.name != AccountData.curLookupCarName)
            {
                GameObject model = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(skinCarModePath+AccountData.curLookupCarName), skinCarModel.transform.parent, worldPositionStays: true);
                model.transform.localRotation = originRotation;
                model.transform.localPosition = originPos;
                model.name = AccountData.curLookupCarName;
                model.layer = skinCarModel.layer;

                GameObject.Destroy(skinCarModel);
                skinCarModel = model;

                materialIndex = 0;
            }

            curCarMeshRenderer = skinCarModel.transform.GetComponent<MeshRenderer>();

            // The car number is the text after the first underscore: "Car_3" gives carIDIndex 3
            // and, from slot 0, materialIndex 15. A name without an underscore or with a
            // non-number there throws.
            string[] carNameParts = AccountData.curLookupCarName.Split('_');
            carIDIndex = int.Parse(carNameParts[1]);
            materialIndex = carIDIndex * 5 + materialIndex;

            curCarMeshRenderer.material = Car_02_Materials[materialIndex];
        }
        else
        {
            // Later openings reuse the model. When it is the same car, material and materialIndex
            // are left as they were, so the slot viewed last time stays shown.
            string[] carNameParts = AccountData.curLookupCarName.Split('_');
            carIDIndex = int.Parse(carNameParts[1]);

            if (skinCarModel.name != AccountData.curLookupCarName)
            {
                GameObject model = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(skinCarModePath + AccountData.curLookupCarName), skinCarModel.transform.parent, worldPositionStays: true);
                model.transform.localRotation = originRotation;
                model.transform.localPosition = originPos;
                model.name = AccountData.curLookupCarName;
                model.layer = skinCarModel.layer;

                GameObject.Destroy(skinCarModel);
                skinCarModel = model;

                materialIndex = 0;

                curCarMeshRenderer = skinCarModel.transform.GetComponent<MeshRenderer>();

                materialIndex = carIDIndex * 5 + materialIndex;

                curCarMeshRenderer.material = Car_02_Materials[materialIndex];
            }
        }

        skinCarModel.SetActive(true);

        if (skinCamera == null)
        {
            // The camera is found as a sibling of the model named SkinModelCamera.
            skinCamera = skinCarModel.transform.parent.Find("SkinModelCamera").gameObject;
        }

        skinCamera.SetActive(true);

        if (unLockBtnImage == null)
        {
            // The unlock button's child components are looked up once and reused.
            unLockBtnImage = UnilockBtn.transform.GetComponent<Image>();
            unLockGoldTxt = UnilockBtn.transform.Find("Text").GetComponent<Text>();
            lockGoldTxt = UnilockBtn.transform.Find("moneyTxt").GetComponent<Text>();
        }

        goldNumTxt.text = AccountData.gold.ToString();
        dialmondNumTxt.text = AccountData.diamondNum.ToString();
        skinState = PlayerPrefs.GetString(AccountData.curLookupCarName + "_Skin", "10000");

        // InitPanel and UpdateSkinImage both rely on carIDIndex, which was set above.
        InitPanel();
        UpdateSkinImage();

        if (carDiZuo == null)
        {
            Transform dizuo = GameObject.Find("ModelGroup").transform.Find("dizuoSkinPanel");
            if (dizuo != null)
            {
                carDiZuo = dizuo.gameObject;
            }
        }

        if (carDiZuo != null)
        {
            carDiZuo.SetActive(true);
        }
    }

    protected override void Start()
    {
        // Both back buttons leave through ToBack with backMain false, which reopens GaragePanel.
        skinBackBtn.onClick.AddListener(() => { ToBack(); });
        closeBtn.onClick.AddListener(() => { ToBack(); });

        // The unlock button has two roles: on a locked car it toggles the confirm panel, and on an
        // unlocked car it equips the car and returns to the main screen.
        UnilockBtn.onClick.AddListener(() => 
        {
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");

            if (carLocked)
            {
                CloseAllTipPanel(1);

                Text text = allTipPanel[1].transform.Find("TipText").GetComponent<Text>();
                // The price is read back from the label that InitPanel filled from the table, so
                // that text must stay a plain integer for int.Parse.
                int moneyNum = int.Parse(lockGoldTxt.text);
                Table_car.Data table_Car = Table_car.data[carIDIndex];

                text.text = "是否花" + moneyNum + (table_Car.car_money_type == 0 ? "金币" : "钻石") + "解锁？";
            }
            else
            {
                // Makes this car and the viewed slot the player's current choice, persists the car
                // under "curCarID" and refreshes the hall model. ToBack(true) then skips reopening
                // the garage.
                AccountData.playerCurCarIndex = carIDIndex;
                AccountData.ChangeCurCarMaterialIndex(curSkinIndex);
                Singleton<DelegateMgr>.Instance.updateHallCarMode(skinCarModel.name, false);
                PlayerPrefs.SetInt("curCarID", AccountData.playerCurCarIndex);
                Debug.Log("车的ID：" + AccountData.playerCurCarIndex);

                ToBack(true);
                Singleton<DelegateMgr>.Instance.settingHallCarModeState?.Invoke(true, 90f, 1.5f, 1.34f, true);
            }
        });

        // car_money_type 0 charges gold, and any other value charges diamonds. A price above the
        // balance only shows a tip and leaves the car locked.
        allTipPanel[1].transform.Find("yesBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            allTipPanel[1].gameObject.SetActive(false);

            int moneyNum = int.Parse(lockGoldTxt.text);
            Table_car.Data table_Car = Table_car.data[carIDIndex];

            if (table_Car.car_money_type == 0)
            {
                if (moneyNum <= AccountData.gold)
                {
                    Tracking.Instance.setEvent("event_10");
                    PlayerPrefs.SetInt(AccountData.curLookupCarName, 1);
                    carLocked = false;
                    // UpdateUnLockBtnState(false) snaps the badge to its target; the
                    // PlayPengQiBgAnim(1) call below restarts it from the init point and tweens it
                    // up.
                    UpdateUnLockBtnState(carLocked);

                    AccountData.ChangeGold(-moneyNum);
                    // After an unlock the car becomes current with skin slot 0.
                    curSkinIndex = 0;
                    AccountData.playerCurCarIndex = carIDIndex;
                    PlayerPrefs.SetInt("curCarID", AccountData.playerCurCarIndex);
                    AccountData.ChangeCurCarMaterialIndex(curSkinIndex);

                    PlayerPrefs.SetInt(AccountData.curLookupCarName, 1);

                    Singleton<DelegateMgr>.Instance.unLockCar?.Invoke("");

                    PlayPengQiBgAnim(1);
                }
                else
                {
                    Singleton<TipsMgr>.Instance.OpenTips("当前金币不够", 1);
                }
            }
            else
            {
                if (moneyNum <= AccountData.diamondNum)
                {
                    Tracking.Instance.setEvent("event_10");
                    PlayerPrefs.SetInt(AccountData.curLookupCarName, 1);
                    carLocked = false;
                    UpdateUnLockBtnState(carLocked);

                    AccountData.ChangeDiamond(-moneyNum);
                    curSkinIndex = 0;
                    AccountData.playerCurCarIndex = carIDIndex;
                    PlayerPrefs.SetInt("curCarID", AccountData.playerCurCarIndex);
                    AccountData.ChangeCurCarMaterialIndex(curSkinIndex);

                    PlayerPrefs.SetInt(AccountData.curLookupCarName, 1);

                    Singleton<DelegateMgr>.Instance.unLockCar?.Invoke("");

                    PlayPengQiBgAnim(1);
                }
                else
                {
                    Singleton<TipsMgr>.Instance.OpenTips("当前钻石不够", 1);
                }
            }
        });
        allTipPanel[1].transform.Find("NoBtn").GetComponent<Button>().onClick.AddListener(()=> 
        {
            CloseAllTipPanel();
        });

        tipIconBtn.onClick.AddListener(()=> 
        {
            CloseAllTipPanel(0);
        });

        // Each slot has a view button and a buy button; the buy button is the parent of that
        // slot's price text.
        allSkinBtns[0].onClick.AddListener(() => { LookUpSkin(0); });
        allSkinGoldTxt[0].transform.parent.GetComponent<Button>().onClick.AddListener(() => { BuySkin(0); });

        allSkinBtns[1].onClick.AddListener(() => { LookUpSkin(1); });
        allSkinGoldTxt[1].transform.parent.GetComponent<Button>().onClick.AddListener(() => { BuySkin(1); });

        allSkinBtns[2].onClick.AddListener(() => { LookUpSkin(2); });
        allSkinGoldTxt[2].transform.parent.GetComponent<Button>().onClick.AddListener(() => { BuySkin(2); });

        allSkinBtns[3].onClick.AddListener(() => { LookUpSkin(3); });
        allSkinGoldTxt[3].transform.parent.GetComponent<Button>().onClick.AddListener(() => { BuySkin(3); });

        allSkinBtns[4].onClick.AddListener(() => { LookUpSkin(4); });
        allSkinGoldTxt[4].transform.parent.GetComponent<Button>().onClick.AddListener(() => { BuySkin(4); });

        goldNumTxt.text = AccountData.gold.ToString();
        dialmondNumTxt.text = AccountData.diamondNum.ToString();

        // Start only sets up the model here if OnEnable has not already found it.
        if (skinCarModel == null)
        {
            skinCarModel = GameObject.Find("ModelGroup").transform.Find("Car_0").gameObject;

            curCarMeshRenderer = skinCarModel.transform.GetComponent<MeshRenderer>();

            string[] carNameParts = AccountData.curLookupCarName.Split('_');
            materialIndex = 0;
            carIDIndex = int.Parse(carNameParts[1]);

            materialIndex = carIDIndex * 5 + materialIndex;

            curCarMeshRenderer.material = Car_02_Materials[materialIndex];
        }

        if (skinCamera == null)
        {
            skinCamera = skinCarModel.transform.parent.Find("SkinModelCamera").gameObject;
        }

        // Clicking the background hides every tip panel.
        bgBtn.onClick.AddListener(() => { CloseAllTipPanel(); });

        // Keeps the balance labels in step while the panel is open.
        Singleton<DelegateMgr>.Instance.updateGoldTxt_SkinPanel += UpdateGoldNumTxt;
        Singleton<DelegateMgr>.Instance.updateDiamondTxt_SkinPanel += UpdateDialmondNumTxt;
    }

    private void InitPanel()
    {
        // updateCarMode is false so that just opening the panel does not change the player's
        // current car. It runs before the price label is written, so the table price replaces the
        // placeholder set there.
        UpdateUnLockBtnState(carLocked, false);

        Table_car.Data table_Car = Table_car.data[carIDIndex];

        unLockGoldIcon.sprite = unLockGoldSprites[table_Car.car_money_type];
        carNameTxt.text = table_Car.car_name;
        lockGoldTxt.text = table_Car.car_money_number.ToString();

        List<int> moneyList = table_Car.carSkin_moneyNum_list;
        // The table's two skin lists need at least allSkinGoldTxt.Length entries.
        for (int i = 0; i < allSkinGoldTxt.Length; i++)
        {
            allSkinGoldTxt[i].text = moneyList[i].ToString();
            allSkinMoneyIcon[i].sprite = allSkinMoneyType[table_Car.carSkin_moneyType_list[i]];

        }
    }

    protected override void Update()
    {
        // The M key opens a fixed tip.
        if (Input.GetKeyDown(KeyCode.M))
        {
            Singleton<TipsMgr>.Instance.OpenTips("恭喜当前任务完成", 1);
        }
    }

    /// <summary>
    /// Delegate targets; they show the value passed in, not AccountData.
    /// </summary>
    private void UpdateGoldNumTxt(int gold = 0)
    {
        goldNumTxt.text = gold.ToString();
    }

    private void UpdateDialmondNumTxt(int diamondNum = 0)
    {
        dialmondNumTxt.text = diamondNum.ToString();
    }
    #endregion

    #region CustomFunc
    private void UpdateSkinImage()
    {
        // Car 1 uses sprites 5 to 9, one per slot image.
        int startIndex = carIDIndex * 5;
        for (int i = 0; i < allSkinImages.Length; i++)
        {
            if (startIndex + i < allSkinSprites.Length)
            {
                allSkinImages[i].sprite = allSkinSprites[startIndex + i];
            }
        }
    }

    /// <summary>
    /// carLocked is true when the car is locked. In that case the price and lock icon show and the
    /// badge snaps down. When the car is unlocked, the select label shows and the badge snaps to
    /// the target.
    /// </summary>
    private void UpdateUnLockBtnState(bool carLocked = true, bool updateCarMode = true)
    {
        if (carLocked)
        {
            lockIcon.SetActive(true);
            Table_car.Data table_Car = Table_car.data[carIDIndex];

            unLockBtnImage.sprite = lockBtnSprites[table_Car.car_money_type];
            unLockGoldTxt.text = "选择";
            unLockGoldTxt.gameObject.SetActive(false);
            lockGoldTxt.text = "500";
            lockGoldTxt.gameObject.SetActive(true);
            PlayPengQiBgAnim(0);
        }
        else
        {
            lockIcon.SetActive(false);
            unLockBtnImage.sprite = lockBtnSprites[2];
            unLockGoldTxt.text = "选择";
            unLockGoldTxt.gameObject.SetActive(true);
            lockGoldTxt.text = "500";
            lockGoldTxt.gameObject.SetActive(false);
            // The slot comes from materialIndex, so 12 gives slot 2.
            curSkinIndex = materialIndex % 5;

            // Only when true is the car saved as current and the hall model refreshed.
            if (updateCarMode)
            {
                AccountData.playerCurCarIndex = carIDIndex;
                PlayerPrefs.SetInt("curCarID", AccountData.playerCurCarIndex);
                AccountData.ChangeCurCarMaterialIndex(curSkinIndex);
                Singleton<DelegateMgr>.Instance.updateHallCarMode(skinCarModel.name, false);
            }

            PlayPengQiBgAnim(-1);
        }
        UpdateSkinState();
    }

    private void UpdateSkinState()
    {
        // Each slot's background objects are found by name under the button's parent. An unowned
        // slot shows its price button; an owned one hides it.
        for (int i = 0; i < allSkinBtns.Length; i++)
        {
            GameObject haveSkinGo = allSkinBtns[i].transform.parent.Find("haveSkin").gameObject;
            GameObject moneyBg = allSkinBtns[i].transform.parent.Find("skinBg_01").gameObject;
            GameObject lookBg = allSkinBtns[i].transform.parent.Find("skinBg_02").gameObject;
            GameObject tishiIcon = allSkinBtns[i].transform.parent.Find("skinBg_03").gameObject;

            if (skinState[i].ToString() == "0")
            {
                haveSkinGo.SetActive(false);
                moneyBg.SetActive(true);
                tishiIcon.SetActive(false);
                lookBg.SetActive(true);
                allSkinGoldTxt[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                haveSkinGo.SetActive(false);
                moneyBg.SetActive(false);
                tishiIcon.SetActive(false);
                lookBg.SetActive(true);
                allSkinGoldTxt[i].transform.parent.gameObject.SetActive(false);
            }
        }

        // This second pass overrides the first for the selected slot (materialIndex % 5), marking
        // it as equipped and hiding its price.
        GameObject haveSkinGo_selectIndex = allSkinBtns[materialIndex % 5].transform.parent.Find("haveSkin").gameObject;
        GameObject moneyBg_selectIndex = allSkinBtns[materialIndex % 5].transform.parent.Find("skinBg_01").gameObject;
        GameObject lookBg_selectIndex = allSkinBtns[materialIndex % 5].transform.parent.Find("skinBg_02").gameObject;
        GameObject tishiIcon_selectIndex = allSkinBtns[materialIndex % 5].transform.parent.Find("skinBg_03").gameObject;

        allSkinGoldTxt[materialIndex % 5].transform.parent.gameObject.SetActive(false);
        moneyBg_selectIndex.SetActive(false);
        lookBg_selectIndex.SetActive(false);
        tishiIcon_selectIndex.SetActive(true);
        haveSkinGo_selectIndex.SetActive(true);
    }

    private void LookUpSkin(int index = 0)
    {
        // The preview material is applied before any check, so locked cars and unowned skins can
        // still be previewed.
        int openindex = carIDIndex * 5 + index;
        curCarMeshRenderer.material = Car_02_Materials[openindex];

        if (!carLocked)
        {
            // Only an owned skin on an unlocked car becomes the selection; otherwise the change is
            // only a preview.
            if (skinState[index].ToString() == "1")
            {
                curCarMeshRenderer.material = Car_02_Materials[openindex];
                // The saved skin and the hall model change only when this car is the one in use.
                if (AccountData.playerCurCarIndex == carIDIndex)
                {
                    PlayerPrefs.SetInt("curCarID", AccountData.playerCurCarIndex);
                    AccountData.ChangeCurCarMaterialIndex(index);
                    Singleton<DelegateMgr>.Instance.updateHallCarMode(skinCarModel.name, false);
                }
                curSkinIndex = index;
                materialIndex = openindex;
                UpdateSkinState();
            }
        }
        CloseAllTipPanel();
    }

    /// <summary>
    /// Buying requires the car to be unlocked. If the skin is already owned, the click equips it
    /// instead. As in LookUpSkin, the saved skin and the hall model change only for the car in use.
    /// </summary>
    private void BuySkin(int index = 0)
    {
        if (!carLocked)
        {
            // The price is parsed from the slot's label, which InitPanel filled from
            // carSkin_moneyNum_list.
            if (skinState[index].ToString() == "0")
            {
                int moneyNum = int.Parse(allSkinGoldTxt[index].text);
                Table_car.Data table_Car = Table_car.data[carIDIndex];

                // Skin currency type 0 is gold, and any other value is diamonds.
                if (table_Car.carSkin_moneyType_list[index] == 0)
                {
                    if (moneyNum <= AccountData.gold)
                    {
                        Tracking.Instance.setEvent("event_12");
                        int openindex = carIDIndex * 5 + index;
                        materialIndex = openindex;

                        curCarMeshRenderer.material = Car_02_Materials[materialIndex];
                        curSkinIndex = index;
                        AccountData.ChangeGold(-moneyNum);
                        // Ownership is recorded by flipping that slot's character: buying slot 2
                        // turns "10000" into "10100", which is then saved under the car name plus
                        // "_Skin".
                        char[] tempSkinStr = skinState.ToCharArray();
                        tempSkinStr[index] = '1';
                        skinState = new string(tempSkinStr);
                        PlayerPrefs.SetString(AccountData.curLookupCarName + "_Skin", skinState);
                        UpdateSkinState();
                        if (AccountData.playerCurCarIndex == carIDIndex)
                        {
                            AccountData.ChangeCurCarMaterialIndex(curSkinIndex);
                            Singleton<DelegateMgr>.Instance.updateHallCarMode(skinCarModel.name, false);
                        }
                    }
                    else
                    {
                        Singleton<TipsMgr>.Instance.OpenTips("当前金币不够", 1);
                    }
                }
                else
                {
                    if (moneyNum <= AccountData.diamondNum)
                    {
                        Tracking.Instance.setEvent("event_12");
                        int openindex = carIDIndex * 5 + index;
                        materialIndex = openindex;

                        curCarMeshRenderer.material = Car_02_Materials[materialIndex];
                        curSkinIndex = index;
                        AccountData.ChangeDiamond(-moneyNum);
                        char[] tempSkinStr = skinState.ToCharArray();
                        tempSkinStr[index] = '1';
                        skinState = new string(tempSkinStr);
                        PlayerPrefs.SetString(AccountData.curLookupCarName + "_Skin", skinState);
                        UpdateSkinState();
                        if (AccountData.playerCurCarIndex == carIDIndex)
                        {
                            AccountData.ChangeCurCarMaterialIndex(curSkinIndex);
                            Singleton<DelegateMgr>.Instance.updateHallCarMode(skinCarModel.name, false);
                        }
                    }
                    else
                    {
                        Singleton<TipsMgr>.Instance.OpenTips("当前钻石不够", 1);
                    }
                }
            }
            else
            {
                Singleton<TipsMgr>.Instance.OpenTips("当前皮肤已拥有", 0);
                // An owned skin is applied and selected the same way a purchase does, without
                // charging.
                int openindex = carIDIndex * 5 + index;
                materialIndex = openindex;

                {
                    Material[] curMaterials = curCarMeshRenderer.materials;
                    for (int i = 0; i < curMaterials.Length; i++)
                    {
                        curMaterials[i] = Car_02_Materials[materialIndex];
                    }
                   
                    curCarMeshRenderer.material = Car_02_Materials[materialIndex];
                }

                curSkinIndex = index;
                UpdateSkinState();
                if (AccountData.playerCurCarIndex == carIDIndex)
                {
                    AccountData.ChangeCurCarMaterialIndex(curSkinIndex);
                    Singleton<DelegateMgr>.Instance.updateHallCarMode(skinCarModel.name, false);
                }
            }
        }
        else
        {
            Singleton<TipsMgr>.Instance.OpenTips("当前车辆未被解锁", 0);
        }
    }

    private void ToBack(bool backMain = false)
    {
        // Tips are closed before the panel is closed, and the preview model gets back its saved
        // rotation.
        CloseAllTipPanel();

        Singleton<UIMgr>.Instance.CloseUI(gameObject);

        skinCarModel.transform.localRotation = originRotation;
        skinCarModel.SetActive(false);
        skinCamera.SetActive(false);

        // GameObject.Find only returns active objects, so SkinBG must be active when this runs.
        GameObject.Find("SkinBG").SetActive(false);

        if (carDiZuo == null)
        {
            Transform dizuo = GameObject.Find("ModelGroup").transform.Find("dizuoSkinPanel");
            if (dizuo != null)
            {
                carDiZuo = dizuo.gameObject;
            }
        }

        if (carDiZuo != null)
        {
            carDiZuo.SetActive(false);
        }

        // The main-panel and tip-icon delegates are invoked only if someone has subscribed.
        Singleton<DelegateMgr>.Instance.backToMainPanel?.Invoke();

        Singleton<SoundMgr>.Instance.PlaySoundEffect("click");

        Singleton<DelegateMgr>.Instance.updateUpTipIcon?.Invoke();

        // With backMain false the garage is reopened; equipping passes true and stays on the main
        // screen.
        if (!backMain)
        {
            Singleton<UIMgr>.Instance.OpenUI("GaragePanel", false);
        }
    }

    private void PlayPengQiBgAnim(int playIs = 1)
    {
        // Only the y coordinate moves: -1 snaps to the target point, 0 snaps to the init point,
        // and any other value snaps to init and tweens to the target over one second with DOTween.
        if (playIs == -1)
        {
            Vector3 targetPos = penqiBg.transform.localPosition;
            targetPos.y = penqiBgTargetPoint.transform.localPosition.y;
            penqiBg.transform.localPosition = targetPos;
        }
        else if (playIs == 0)
        {
            Vector3 targetPos = penqiBg.transform.localPosition;
            targetPos.y = penqiBgInitPoint.transform.localPosition.y;
            penqiBg.transform.localPosition = targetPos;
        }
        else
        {
            Vector3 targetPos = penqiBg.transform.localPosition;
            targetPos.y = penqiBgInitPoint.transform.localPosition.y;
            penqiBg.transform.localPosition = targetPos;
            penqiBg.transform.DOLocalMoveY(penqiBgTargetPoint.transform.localPosition.y, 1.0f);
            Debug.Log("解锁动画");
        }
    }

    private void CloseAllTipPanel(int showIndex = -1)
    {
        // The panel at showIndex flips its visibility and all others are hidden. The default of -1
        // hides them all, and calling with 1 while panel 1 is showing hides it.
        for (int i = 0; i < allTipPanel.Length; i++)
        {
            allTipPanel[i].SetActive((i == showIndex ? (!allTipPanel[showIndex].activeSelf) : false));
        }
    }
    #endregion
}
