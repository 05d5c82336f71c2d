/*
 * Runs a loot-box opening. On enable it resets the result UI, rolls a reward type and spawns the
 * box animation; two seconds later, via Invoke, it grants and shows gold, a car or a car skin.
 * Scene objects it looks up are cached in fields across enables. When opened from position 0, the
 * hall car and camera states are recorded so that OnDisable can restore them, and OnDisable also
 * destroys the spawned models. Car ownership and skins are kept in PlayerPrefs under "Car_n" and
 * "Car_n_Skin", and a car or skin reward falls back to gold when nothing is left to unlock.
 */
using DG.Tweening;
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxChouJiangPanel : BaseUI
{
    public Material[] allCarMaterials;
    string modePath = "Prefabs/BoxChouJiang/";
    public GameObject lightBg;
    public Text titleTxt;
    public Image curShowIcon;
    public Sprite[] allMoneyIconSprites;
    public Text showMoneyNumTxt;
    public Text carNameTxt;
    public Text introduceTxt;
    public GameObject closeBtn;
    int maxRange = 1000;
    /// <summary>
    /// Copied from AccountData.boxOpenPos on each enable; the value 0 makes ShowBoxMode hide the
    /// hall car and hall camera.
    /// </summary>
    int openPos = -1;
    /// <summary>
    /// InitPanel must run before OpenBox, because ShowBoxMode uses the creation points and camera
    /// that InitPanel looks up.
    /// </summary>
    protected override void OnEnable()
    {
        openPos = AccountData.boxOpenPos;
        InitPanel();
        OpenBox();
    }

    /// <summary>
    /// Active state and reference of the hall camera and hall car, captured by
    /// OpenBoxSetting_HallPanel before it hides them so OnDisable can put them back as they were.
    /// </summary>
    bool otherCameraState;
    GameObject otherCamera;
    bool otherCarModeState;
    GameObject otherCarMode;
    GameObject modelGroup;
    GameObject boxCarCreatPoint;
    /// <summary>
    /// The spawned car preview and box animation belong to this panel and are destroyed in
    /// OnDisable; each opening assigns these references anew.
    /// </summary>
    GameObject curCarMode;
    GameObject curCamera;
    GameObject boxAnimCreatPoint;
    GameObject yanluodi;
    GameObject boxAnim;
    /// <summary>
    /// Hides every result element so that each reward method reveals only the pieces it fills. Each
    /// scene lookup runs only while its cached field is null, so later openings reuse the objects
    /// found the first time.
    /// </summary>
    void InitPanel()
    {
        closeBtn.SetActive(false);
        lightBg.SetActive(false);
        titleTxt.gameObject.SetActive(false);
        curShowIcon.gameObject.SetActive(false);
        showMoneyNumTxt.gameObject.SetActive(false);
        carNameTxt.gameObject.SetActive(false);
        introduceTxt.gameObject.SetActive(false);
        if (modelGroup == null)
        {
            modelGroup = GameObject.Find("ModelGroup");
        }
        if (boxCarCreatPoint == null)
        {
            boxCarCreatPoint = GameObject.Find("ModelGroup").transform.Find("BoxCarCreatPoint").gameObject;
        }
        if (curCamera == null)
        {
            curCamera = GameObject.Find("ModelGroup").transform.Find("BoxModelCamera").gameObject;
        }
        if (boxAnimCreatPoint == null)
        {
            boxAnimCreatPoint = GameObject.Find("ModelGroup").transform.Find("boxAnimCreatPoint").gameObject;
        }
    }

    /// <summary>
    /// Records and then hides the hall car matching the player's current car index, and the hall
    /// camera, so the box camera and models show alone. If a child is not found, its recorded
    /// fields keep their earlier values.
    /// </summary>
    void OpenBoxSetting_HallPanel()
    {
        if (modelGroup == null)
        {
            modelGroup = GameObject.Find("ModelGroup");
        }
        if (modelGroup != null)
        {
            var playerModel = modelGroup.transform.Find("HallCar_" + AccountData.playerCurCarIndex);
            if (playerModel != null)
            {
                otherCarModeState = playerModel.gameObject.activeSelf;
                otherCarMode = playerModel.gameObject;
                playerModel.gameObject.SetActive(false);
            }
            var hallModelCamera = modelGroup.transform.Find("HallModelCamera");
            if (hallModelCamera != null)
            {
                otherCameraState = hallModelCamera.gameObject.activeSelf;
                otherCamera = hallModelCamera.gameObject;
                hallModelCamera.gameObject.SetActive(false);
            }
        }
    }

    void OpenBoxSetting_TaskPanel()
    {

    }
    void OpenBox()
    {
        // roll lies in (0, 1] in steps of 1/maxRange, e.g. a roll of 250 gives 0.25. Below
        // chouJiangGetGoldPercent it gives gold; otherwise a car or a skin with even odds.
        float roll = (float)Random.Range(1, maxRange + 1) / maxRange;
        if (roll >= GameConst.chouJiangGetGoldPercent)
        {
            // Integer Random.Range excludes its upper bound, so this draws 1 to 100, and 50 of
            // those 100 values choose a car.
            int carOrSkinRoll = Random.Range(1, 101);
            if (carOrSkinRoll <= 50)
            {
                ShowBoxMode(2);//车
            }
            else
            {
                ShowBoxMode(3);//皮肤
            }
        }
        else //金币
        {
            ShowBoxMode(1);
        }
    }

    /// <summary>
    /// Every case follows the same steps. It spawns boxAnimNew under the creation point's parent
    /// while keeping its world transform, moves it to boxAnimCreatPoint, and keeps its "yanluodi"
    /// child so the reward method can hide it. It then shows the box camera, schedules the matching
    /// reward method after 2 seconds, and hides the hall scene when openPos is 0. OpenBox only ever
    /// passes 1, 2 or 3.
    /// </summary>
    void ShowBoxMode(int winType = 1)//0钻石,1金币,2车,3皮肤
    {
        switch (winType)
        {
            case 0:
                boxAnim = Instantiate<GameObject>(Resources.Load<GameObject>(modePath + "boxAnimNew"), boxCarCreatPoint.transform.parent, true);
                boxAnim.transform.position = boxAnimCreatPoint.transform.position;
                yanluodi = boxAnim.transform.Find("yanluodi").gameObject;
                if (curCamera != null)
                {
                    curCamera.SetActive(true);
                }
                Invoke("GetDiamond", 2f);//钻石
                if (openPos == 0)
                {
                    OpenBoxSetting_HallPanel();
                }
                break;
            case 1:
                boxAnim = Instantiate<GameObject>(Resources.Load<GameObject>(modePath + "boxAnimNew"), boxCarCreatPoint.transform.parent, true);
                boxAnim.transform.position = boxAnimCreatPoint.transform.position;
                var goldYanluodi = boxAnim.transform.Find("yanluodi");
                if (goldYanluodi != null)
                {
                    yanluodi = goldYanluodi.gameObject;
                }
                if (curCamera != null)
                {
                    curCamera.SetActive(true);
                }
                Invoke("GetGold", 2f);//金币
                if (openPos == 0)
                {
                    OpenBoxSetting_HallPanel();
                }
                break;
            case 2:
                boxAnim = Instantiate<GameObject>(Resources.Load<GameObject>(modePath + "boxAnimNew"), boxCarCreatPoint.transform.parent, true);
                boxAnim.transform.position = boxAnimCreatPoint.transform.position;
                var carYanluodi = boxAnim.transform.Find("yanluodi");
                if (carYanluodi != null)
                {
                    yanluodi = carYanluodi.gameObject;
                }
                if (curCamera != null)
                {
                    curCamera.SetActive(true);
                }
                Invoke("GetCar", 2f);//获得新车
                if (openPos == 0)
                {
                    OpenBoxSetting_HallPanel();
                }
                break;
            case 3:
                boxAnim = Instantiate<GameObject>(Resources.Load<GameObject>(modePath + "boxAnimNew"), boxCarCreatPoint.transform.parent, true);
                boxAnim.transform.position = boxAnimCreatPoint.transform.position;
                var skinYanluodi = boxAnim.transform.Find("yanluodi");
                if (skinYanluodi != null)
                {
                    yanluodi = skinYanluodi.gameObject;
                }
                if (curCamera != null)
                {
                    curCamera.SetActive(true);
                }
                Invoke("GetCarSkin", 2f);//获得新皮肤
                if (openPos == 0)
                {
                    OpenBoxSetting_HallPanel();
                }
                break;
        }
    }

    /// <summary>
    /// Shows the diamond icon and writes AccountData.diamondNum plus the shown amount to the
    /// "diamondNum" PlayerPrefs key.
    /// </summary>
    void GetDiamond()
    {
        closeBtn.SetActive(true);
        if (yanluodi != null)
        {
            yanluodi.SetActive(false);
        }
        lightBg.SetActive(true);
        int diamondNum = 0;
        curShowIcon.gameObject.SetActive(true);
        curShowIcon.sprite = allMoneyIconSprites[0];
        showMoneyNumTxt.text = "x" + diamondNum;
        PlayerPrefs.SetInt("diamondNum", AccountData.diamondNum + diamondNum);
    }

    /// <summary>
    /// Reveals the gold result and credits it through AccountData.ChangeGold; GetCar and GetCarSkin
    /// also call this method as their fallback.
    /// </summary>
    void GetGold()
    {
        closeBtn.SetActive(true);
        if (yanluodi != null)
        {
            yanluodi.SetActive(false);
        }
        lightBg.SetActive(true);
        // The amount is a base of 250 to 350, plus 180 to 220 times five times the level from
        // FromLevelGetDuanWeiLevel. Example: rolls of 300 and 200 at level 2 give 300 + 200 × 2 ×
        // 5 = 2300.
        int goldNum = Random.Range(250, 351) + Random.Range(180, 221) * AccountData.FromLevelGetDuanWeiLevel() * 5;
        curShowIcon.gameObject.SetActive(true);
        curShowIcon.sprite = allMoneyIconSprites[1];
        showMoneyNumTxt.gameObject.SetActive(true);
        showMoneyNumTxt.text = "x" + goldNum;
        AccountData.ChangeGold(goldNum);
    }

    void GetCar()
    {
        closeBtn.SetActive(true);
        if (yanluodi != null)
        {
            yanluodi.SetActive(false);
        }
        lightBg.SetActive(true);
        string carKey = "Car_";
        var lockedCars = new List<int>();
        // "Car_i" is 0 for a car not yet owned, so lockedCars collects every locked index from 0 to
        // carNums-1.
        for (int i = 0; i < AccountData.carNums; i++)
        {
            if (PlayerPrefs.GetInt(carKey + i, 0) == 0)
            {
                lockedCars.Add(i);
            }
        }
        // Picks uniformly among the locked cars and marks the chosen one as owned; when every car
        // is owned, the reward falls back to gold.
        if (lockedCars.Count > 0)
        {
            int car = lockedCars[Random.Range(0, lockedCars.Count)];
            PlayerPrefs.SetInt(carKey + car, 1);
            Debug.Log("获取车辆：BoxCar_" + car);
            // The preview shares boxCarCreatPoint's parent, so copying that point's local rotation
            // and position places it exactly on the point.
            curCarMode = Instantiate<GameObject>(Resources.Load<GameObject>(modePath + "BoxCar_" + car), boxCarCreatPoint.transform.parent, true);
            curCarMode.transform.localRotation = boxCarCreatPoint.transform.localRotation;
            curCarMode.transform.localPosition = boxCarCreatPoint.transform.localPosition;
            curCarMode.name = "BoxCar_" + car;
            Table_car.Data carData = Table_car.data[car];
            titleTxt.gameObject.SetActive(true);
            titleTxt.text = "恭喜解锁新车";
            carNameTxt.gameObject.SetActive(true);
            carNameTxt.text = carData.car_name;

            PlayerPrefs.SetInt("Car_" + car, 1);
            // Listeners of unLockCar receive the PlayerPrefs key, for example "Car_3".
            Singleton<DelegateMgr>.Instance.unLockCar?.Invoke(carKey + car);
            // Materials are laid out as car * 5 + skin position, and a newly won car shows
            // position 0; for example, car 3 uses entry 15.
            curCarMode.transform.GetComponent<MeshRenderer>().material = allCarMaterials[car * 5];

            if (curCamera != null)
            {
                curCamera.SetActive(true);
            }
        }
        else
        {
            GetGold();
        }
    }

    void GetCarSkin()
    {
        closeBtn.SetActive(true);
        if (yanluodi != null)
        {
            yanluodi.SetActive(false);
        }
        lightBg.SetActive(true);
        string carKey = "Car_";
        var lockedSkins = new List<string>();
        // For every owned car, adds a "car_position" entry for each '0' in that car's skin string,
        // and an unset string reads as "10000". Example: car 1 with "11010" adds "1_2" and "1_4".
        for (int i = 0; i < AccountData.carNums; i++)
        {
            if (PlayerPrefs.GetInt(carKey + i, 0) != 0)
            {
                string skinStr = PlayerPrefs.GetString(carKey + i + "_Skin", "10000");
                for (int j = 0; j < skinStr.Length; j++)
                {
                    if (skinStr[j].ToString() == "0")
                    {
                        lockedSkins.Add(i + "_" + j);
                    }
                }
            }
        }
        // One locked skin is chosen uniformly across all owned cars, so a car with more locked
        // skins is more likely to be picked; with none left, the reward becomes gold.
        if (lockedSkins.Count > 0)
        {
            int skin = Random.Range(0, lockedSkins.Count);
            string[] split = lockedSkins[skin].Split('_');
            if (int.TryParse(split[0], out int playerCar))
            {
                curCarMode = Instantiate<GameObject>(Resources.Load<GameObject>(modePath + "BoxCar_" + playerCar), boxCarCreatPoint.transform.parent, true);
                curCarMode.transform.localRotation = boxCarCreatPoint.transform.localRotation;
                curCarMode.transform.localPosition = boxCarCreatPoint.transform.localPosition;
                curCarMode.name = "BoxCar_" + playerCar;
                titleTxt.gameObject.SetActive(true);
                titleTxt.text = "恭喜获得新皮肤";

                Table_car.Data carData = Table_car.data[playerCar];
                carNameTxt.gameObject.SetActive(true);
                carNameTxt.text = carData.car_name;

                // The skin string is read again and the chosen position is set to '1'. For
                // example, picking "1_4" from "11010" stores "11011" and uses material 1 * 5 + 4 =
                // 9.
                string playerCarSkin = PlayerPrefs.GetString(carKey + playerCar + "_Skin", "10000");
                if (int.TryParse(split[1], out int carSkinIndex))
                {
                    char[] chars = playerCarSkin.ToCharArray();
                    chars[carSkinIndex] = '1';
                    playerCarSkin = new string(chars);
                    PlayerPrefs.SetString(carKey + playerCar + "_Skin", playerCarSkin);
                    curCarMode.transform.GetComponent<MeshRenderer>().material = allCarMaterials[playerCar * 5 + carSkinIndex];
                }
                if (curCamera != null)
                {
                    curCamera.SetActive(true);
                }
            }
        }
        else
        {
            GetGold();
        }
    }
    /// <summary>
    /// Restores the hall car and camera to their recorded states and removes the shown car model and box animation.
    /// Resets boxOpenPos so the next opening must set it again.
    /// </summary>
    protected override void OnDisable()
    {
        if (otherCamera != null)
        {
            otherCamera.SetActive(otherCameraState);
        }
        if (otherCarMode != null)
        {
            otherCarMode.SetActive(otherCarModeState);
        }
        if (curCarMode != null)
        {
            Destroy(curCarMode);
        }
        if (boxAnim != null)
        {
            Destroy(boxAnim);
        }
        if (curCamera != null)
        {
            curCamera.SetActive(false);
        }
        AccountData.boxOpenPos = -1;
    }
}
