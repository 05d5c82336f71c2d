/*
 * Map selection screen: each entry in grids is a map tile whose first child acts as a lock
 * overlay. On enable, RefreshPanel hides the overlay and whitens the tile for every index
 * AccountData reports as unlocked. Start wires the back button and the first four tiles to
 * MapBtnOnClick, and fills in map names and unlock hints. A click first tries to unlock the map by
 * player level, then, if the overlay is hidden, makes it the current map, saves it and closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class MapPanel : BaseUI
{
    public Button backButton;

    public GameObject[] grids = new GameObject[0];

    protected override void Start()
    {
        //返回按钮
        backButton.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.CloseUI(gameObject);
            Singleton<DelegateMgr>.Instance.backToMainPanel?.Invoke();
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });


        // Indices 0 to 3 are wired by hand, so grids needs at least four entries; tiles past the
        // fourth get names but no click handler.
        grids[0].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            MapBtnOnClick(0);
        });

        grids[1].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            MapBtnOnClick(1);
        });

        grids[2].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            MapBtnOnClick(2);
        });

        grids[3].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            MapBtnOnClick(3);
        });

        for(int i = 0;i < grids.Length;i++)
        {
            grids[i].transform.Find("MapNameBg/NameTxt").GetComponent<Text>().text = AccountData.GetCurrentMapName(i);
            Transform trsNeedRiLevelText = grids[i].transform.Find("UnLockText");
            if(trsNeedRiLevelText != null)
            {
                // Tiles without a matching entry in GameConst.unlockDwMap keep whatever text the
                // scene gave them.
                if(i < GameConst.unlockDwMap.Length)
                {
                    trsNeedRiLevelText.transform.GetComponent<Text>().text = "需要达到" + GameConst.unlockDwMap[i] + "段位才能解锁";
                }
            }
        }
    }


    protected override void OnEnable()
    {
        RefreshPanel();
    }

    void RefreshPanel()
    {
        var unlockIndex = AccountData.GetUnlockMapIndex();
        for(int i = 0;i < unlockIndex.Count;i++)
        {
            var curIndx = unlockIndex[i];
            grids[curIndx].transform.GetChild(0).gameObject.SetActive(false);
            grids[curIndx].GetComponent<Image>().color = Color.white;
        }
    }

    void MapBtnOnClick(int mapIndex)
    {
        var suoTrans = grids[mapIndex].transform.GetChild(0).gameObject;

        // Unlocking needs a player level of at least five per map index, e.g. map 2 needs level 10
        // while map 0 is reachable at any level; maps already unlocked skip this block.
        if (AccountData.CurLevel() >= mapIndex * 5 && !AccountData.GetUnlockMapIndex().Contains(mapIndex))
        {
            PlayerPrefs.SetInt("Map_" + mapIndex, 1);
            AccountData.SaveUnlockMapIndex(mapIndex);
            grids[mapIndex].transform.GetChild(0).gameObject.SetActive(false);
            grids[mapIndex].GetComponent<Image>().color = Color.white;
        }

        // The overlay is read again after the unlock step, so a map unlocked by this same click is
        // selected at once.
        if(suoTrans.activeSelf == false)
        {
            AccountData.curMapIndex = mapIndex;
            PlayerPrefs.SetInt("curMapIndex", AccountData.curMapIndex);
            Singleton<DelegateMgr>.Instance.updateCurrentMapNameTxt?.Invoke(AccountData.curMapIndex);
            Singleton<UIMgr>.Instance.CloseUI(gameObject);
        }

    }

}
