/*
 * Runs the garage screen, where unlocked cars stack in a column above a divider line (lineBg) and
 * locked cars stay below it. Unlock state lives in PlayerPrefs under each car's GameObject name,
 * and any nonzero int counts as unlocked. Start saves the initial layout, lays out every car
 * through UpdateCar, then listens for unlock events so UpdateCarPaiMing can move one car later.
 * ReFreshCar treats the sibling order under the shared parent as the car order, so unlocked cars
 * come before the line.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using FrameWork;
using UnityEngine;

//车库
public class GaragePanel : BaseUI
{
    public float firstCarPosY = -70f;
    public float carDis = 170f;
    public float carLineTopDis = 115f;
    /// <summary>
    /// Filled once in Start in the same order as allCars, so InitPosition can restore each car by
    /// index.
    /// </summary>
    List<Vector2> allCarsInitPos = new List<Vector2>();
    public Button[] carBtns;
    public Button backBtn;
    public Button closeBtn;
    public Transform carParent;
    public GameObject[] allCars;
    public Transform lineBg;
    public Text getCarNumTxt;//获得的车辆数

    Vector2 lineBgInitPos;

    int curCarNum;//当前获得的车辆数量


    protected override void Start()
    {
        // Each button stores its own GameObject name as the car to inspect and then asks for the
        // skin panel, so the panel opens for whatever name the button carries. carBtns needs at
        // least ten entries.
        carBtns[0].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[0].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[1].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[1].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        }) ;
        carBtns[2].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[2].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[3].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[3].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[4].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[4].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[5].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[5].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[6].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[6].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[7].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[7].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[8].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[8].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        carBtns[9].onClick.AddListener(() => {
            AccountData.curLookupCarName = carBtns[9].gameObject.name;
            Singleton<DelegateMgr>.Instance.openSkinPanel?.Invoke();
        });
        // Back and close do the same three things: close this panel, play the click sound and
        // switch the hall back to car mode with fixed arguments.
        backBtn.onClick.AddListener(()=> {
            Singleton<UIMgr>.Instance.CloseUI(gameObject);
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
            Singleton<DelegateMgr>.Instance.settingHallCarModeState?.Invoke(true, 90f, 1.5f, 1.34f, true);
        });
        closeBtn.onClick.AddListener(() => {
            Singleton<UIMgr>.Instance.CloseUI(gameObject);
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
            Singleton<DelegateMgr>.Instance.settingHallCarModeState?.Invoke(true, 90f, 1.5f, 1.34f, true);
        });

        // The check captures the layout only on the first Start, before ReFreshCar starts moving
        // cars and the line.
        if (allCarsInitPos.Count <= 0)
        {
            lineBgInitPos = lineBg.localPosition;
            for (int i = 0; i < allCars.Length; i++)
            {
                allCarsInitPos.Add(allCars[i].transform.localPosition);
            }
        }
        UpdateCar();
        // Subscribed after the first layout pass and removed in OnDestroy, so unlock events do not
        // reach a destroyed panel.
        Singleton<DelegateMgr>.Instance.unLockCar += UpdateCarPaiMing;
    }

    private void OnDestroy()
    {
        Singleton<DelegateMgr>.Instance.unLockCar -= UpdateCarPaiMing;
    }


    //根据数字存储更新车辆锁定状态
    void UpdateCar()
    {
        for (int i = 0; i < allCars.Length; i++)
        {
            // A stored nonzero value means owned, so locked is false for an owned car and true for
            // a locked one.
            bool locked = PlayerPrefs.GetInt(allCars[i].name, 0) == 0;
            // The first car counts as unlocked whatever PlayerPrefs holds, and ReFreshCar then
            // writes 1 for it.
            if (i == 0) locked = false;
            if (!locked)
                UpdateCarNumTxt(1);

            ReFreshCar(allCars[i], locked);
        }
    }


    //根据车辆名更新对应车辆排名
    void UpdateCarPaiMing(string carName = "")
    {
        // Called with no name, it falls back to the car last picked through a car button.
        if(carName == "")
        {
            carName = AccountData.curLookupCarName;
        }
        // The loop starts at index 1, so the first car is never handled here.
        for (int i = 1; i < allCars.Length; i++)
        {
            if(carName == allCars[i].name)
            {
                bool locked = PlayerPrefs.GetInt(allCars[i].name, 0) == 0;

                if (!locked)
                    UpdateCarNumTxt(1);

                ReFreshCar(allCars[i], locked);
                break;
            }
        }
    }

    //设置车库默认位置
    void InitPosition()
    {
        lineBg.localPosition = lineBgInitPos;
        for (int i = 0; i < allCars.Length; i++)
        {
            allCars[i].transform.localPosition = allCarsInitPos[i];
        }
    }


    //刷新某一车辆锁定状态
    void ReFreshCar(GameObject carObj, bool locked = false)
    {
        // Each car needs children named kuang, bg and lockIcon; if one is missing, reading
        // .gameObject throws.
        GameObject kuang = carObj.transform.Find("kuang").gameObject;
        GameObject bg = carObj.transform.Find("bg").gameObject;
        GameObject lockIcon = carObj.transform.Find("lockIcon").gameObject;
        if (!locked)
        {
            PlayerPrefs.SetInt(carObj.name, 1);
            int lineBgIndex = lineBg.transform.GetSiblingIndex();

            //对从第一个位置开始找到的第一个解锁车辆进行位置调整
            if (lineBgIndex == 0)
            {
                carObj.transform.localPosition = new Vector2(carObj.transform.localPosition.x, firstCarPosY);
                lineBg.transform.localPosition = new Vector2(lineBg.transform.localPosition.x, carObj.transform.localPosition.y - carLineTopDis);
            }
            else//对剩余解锁车辆根据其前一位车辆进行位置调整
            {
                for (int i = 0; i < allCars.Length; i++)
                {
                    //找到其前一位车辆
                    if (GetSiblingIndex(allCars[i]) + 1 == lineBgIndex)
                    {
                        carObj.transform.localPosition = new Vector2(carObj.transform.localPosition.x, allCars[i].transform.localPosition.y - carDis);
                        break;
                    }
                }

                lineBg.transform.localPosition = new Vector2(lineBg.transform.localPosition.x, carObj.transform.localPosition.y - carLineTopDis);
            }


            kuang.SetActive(true);
            bg.SetActive(false);
            lockIcon.SetActive(false);

            //使用新的层级将其前面的车辆位置向下偏移
            int curIndex = GetSiblingIndex(carObj);
            for (int i = 0; i < allCars.Length; i++)
            {
                int index = GetSiblingIndex(allCars[i]);
                // Siblings between the line and this car move down by carDis to leave the line's
                // old slot free, and they take this car's x.
                if (index > lineBgIndex && index < curIndex)
                {
                    allCars[i].transform.localPosition = new Vector2(carObj.transform.localPosition.x, allCars[i].transform.localPosition.y - carDis);
                }
            }

            // Putting the car at the line's index places it just before the line and pushes the
            // line back by one. The next unlocked car then finds this one as its predecessor.
            carObj.transform.SetSiblingIndex(GetSiblingIndex(lineBg.gameObject));

        }
        else
        {
            // The locked branch changes only the stored flag and the icons. Its position stays
            // where it was.
            PlayerPrefs.SetInt(carObj.name, 0);

            kuang.SetActive(true);
            bg.SetActive(true);
            lockIcon.SetActive(true);
        }
    }


    private int GetSiblingIndex(GameObject obj)
    {
        return obj.transform.GetSiblingIndex();
    }

    //更新获取车辆数
    void UpdateCarNumTxt(int changeValue = 0)
    {
        // The count builds up across calls and is shown as count/carMaxNums.
        curCarNum += changeValue;
        getCarNumTxt.text = curCarNum + "/" + AccountData.carMaxNums;
    }


    void MyTestFun()
    {
        // Logs each car's local y. For index 1 it also logs the line's y and the gap between their
        // absolute y values.
        for (int i = 0; i < allCars.Length; i++)
        {
            Debug.Log("坐标" + i + "：" + allCars[i].transform.localPosition.y);
            if (i == 1)
            {
                Debug.Log("线条坐标：" + lineBg.transform.localPosition.y + "  " + (Mathf.Abs(allCars[i].transform.localPosition.y) - Mathf.Abs(lineBg.transform.localPosition.y)));
            }
        }
    }
}
