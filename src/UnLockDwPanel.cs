/*
 * Builds and drives a scrolling list of rank tiers, each row showing one Table_level row's names,
 * experience progress and a claimable reward. Start wires the buttons, records the content's
 * resting y and calls InitPanel, which fills every row and builds allMapBtns. Each later OnEnable
 * restores that y, refreshes progress bars, the current-tier marker and lock states, and scrolls
 * to the current tier. An enabled lightBg Image on a row marks a reached but unclaimed reward:
 * UpdateLockIcon sets it, OnButtonClickEvents claims only while it is set, and GetUpLevelState
 * reports whether any remain. Claims persist in PlayerPrefs, so later refreshes show them locked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using FrameWork;
public class UnLockDwPanel : BaseUI      //解锁段位
{
    public GameObject[] allDwItems; //所有段位栏按钮
    public GameObject dWItemParent;  //段位栏父物体

    public Button backBtn;  //关闭按钮
    public Button closeTipBtn;  //关闭提示按钮

    /// <summary>
    /// Index 1 is the sprite given to a row's lock icon once its reward is claimed.
    /// </summary>
    public Sprite[] unLockType;     //解锁类型
    /// <summary>
    /// Background sprites: index 1 for map rewards (reward_type 1), index 0 for any other
    /// non-negative reward type.
    /// </summary>
    public Sprite[] lightBgType;     //解锁类型
    public Transform content;   //当前界面

    public GameObject DwYinDao;    //段位进度条引导
    public Button dwYinDaoBtn;    //段位进度条引导按钮

    public ScrollRect scrollRect;   //滚动面板
    public RectTransform contentTransform;  //滚动视图
    public RectTransform viewPointTransform;    //事件中心点

    /// <summary>
    /// Filled bottom-up, the reverse of allDwItems: allMapBtns[k] belongs to allDwItems[Length - 1
    /// - k], so with 31 rows allMapBtns[0] is allDwItems[30].
    /// </summary>
    List<Button> allMapBtns;

    //界面显示更新
    protected override void OnEnable()
    {
        // On the first activation Unity runs OnEnable before Start, so contentInitPosY is still
        // the -1 sentinel and the reset is skipped; on later activations the content returns to
        // the y recorded in Start.
        if (contentInitPosY != -1)
        {
            Vector3 newPos = content.transform.position;
            newPos.y = contentInitPosY;
            content.transform.position = newPos;
        }
        UpdateItemFillAmount();
        UpdateBiaoQingIcon();
        UpdateLockIcon();
        // The rank-guide overlay shows only while the guide step is exactly 7; its button bumps
        // the step to 8, so it appears once.
        int pointIndex = PlayerPrefs.GetInt("curYinDaoIndex", 0);
        Debug.Log("段位引导：" + pointIndex);
        if (pointIndex == 7)
        {
            DwYinDao.SetActive(true);
        }
        // Row Length - CurLevel is the current tier's row, e.g. 31 rows at level 1 gives row 30,
        // the bottom one; CurLevel must lie between 1 and Length.
        CenterOnItem(allDwItems[allDwItems.Length - AccountData.CurLevel()].transform.GetComponent<RectTransform>());      //设置段位面板显示当前段位界面
        GetUpLevelState();      //获取是否可以升级
    }

    /// <summary>
    /// Resources folder for reward icons; InitPanel appends each row's reward_pic to it.
    /// </summary>
    string path = "UnLock_Dw/Icon/";
    /// <summary>
    /// Looping pulse tweens keyed by row name, so repeated refreshes reuse one tween per row
    /// instead of stacking new ones.
    /// </summary>
    Dictionary<string, Tweener> allTweenLightBgs = new Dictionary<string, Tweener>();
    /// <summary>
    /// Reward tips in allDwItems order; OpenTip finds a tip by the number in its row's name.
    /// </summary>
    List<GameObject> allTips = new List<GameObject>();
    protected override void Start()
    {
        // Completing the guide advances the stored step, hides the overlay and claims the reward
        // behind allMapBtns[1], the second row from the bottom.
        dwYinDaoBtn.onClick.AddListener(delegate
        {
            int index = PlayerPrefs.GetInt("curYinDaoIndex", 0) + 1;
            PlayerPrefs.SetInt("curYinDaoIndex", index);
            DwYinDao.SetActive(false);
            OnButtonClickEvents(1);
        });
        // Recorded before anything scrolls the content, so OnEnable can restore this starting y.
        contentInitPosY = content.transform.position.y;
        // Must exist before InitPanel, which adds to it and then hooks listeners onto its entries.
        allMapBtns = new List<Button>();
        InitPanel();
        backBtn.onClick.AddListener(delegate
        {
            // Open tips are closed before the panel closes, so none is still showing when it
            // reopens.
            CloseTip();
            UIMgr.Instance.CloseUI(gameObject);
        });
        closeTipBtn.onClick.AddListener(() =>
        {
            CloseTip();
        });
        CenterOnItem(allDwItems[allDwItems.Length - AccountData.CurLevel()].transform.GetComponent<RectTransform>());      //设置段位面板显示当前段位界面
    }

    //初始化段位面板
    private void InitPanel()
    {
        // Row i reads the table row keyed Count - i, so the top row holds the highest key and the
        // list descends toward the bottom.
        for (int i = 0; i < allDwItems.Length; i++)
        {
            GameObject curGMap = allDwItems[i].transform.Find("lightBg/mapIcon").gameObject;
            GameObject curGIcon = allDwItems[i].transform.Find("DwIcon").gameObject;
            Text txt1 = curGIcon.transform.Find("Text").GetComponent<Text>();
            Text txt2 = curGIcon.transform.Find("dWTxt").GetComponent<Text>();
            Image image = allDwItems[i].transform.Find("lightBg").GetComponent<Image>();
            GameObject tip = allDwItems[i].transform.Find("Tip").gameObject;
            allTips.Add(tip);         //设置提示按钮的点击
            curGMap.SetActive(true);
            string mapIcon = Table_level.data[Table_level.data.Count - i].reward_pic;
            // Killer rewards (type 0) also fill the row's tip with the icon, name and message, and
            // show the icon at half scale; other non-negative types use full scale. Negative types
            // leave the scale unchanged.
            if (!string.IsNullOrEmpty(mapIcon))
            {
                var sprite = Resources.Load<Sprite>(path + mapIcon);
                var curImage = curGMap.transform.GetComponent<Image>();
                curImage.sprite = sprite;
                curImage.SetNativeSize();
                if (Table_level.data[Table_level.data.Count - i].reward_type >= 0)
                {
                    if (Table_level.data[Table_level.data.Count - i].reward_type == 0)
                    {
                        tip.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
                        tip.transform.Find("IconName").GetComponent<Text>().text = Table_level.data[Table_level.data.Count - i].reward_name;
                        tip.transform.Find("Text").GetComponent<Text>().text = Table_level.data[Table_level.data.Count - i].reward_msg;
                        curGMap.transform.localScale = Vector3.one * 0.5f;
                    }
                    else
                    {
                        curGMap.transform.localScale = Vector3.one;
                    }
                }
            }
            // Negative reward types keep whatever background sprite the row already had.
            if (Table_level.data[Table_level.data.Count - i].reward_type >= 0)
            {
                if (Table_level.data[Table_level.data.Count - i].reward_type == 1)
                {
                    image.sprite = lightBgType[1];
                    image.SetNativeSize();
                }
                else
                {
                    image.sprite = lightBgType[0];
                    image.SetNativeSize();
                }
            }
            if (i >= 0)
            {
                txt1.text = Table_level.data[Table_level.data.Count - i].level_name;
                txt2.text = Table_level.data[Table_level.data.Count - i].level_num;
            }
            string levelIcon = "DuanWei/" + Table_level.data[Table_level.data.Count - i].level_icon;
            if (levelIcon != "")
            {
                var sprite = Resources.Load<Sprite>(levelIcon);
                curGIcon.transform.GetComponent<Image>().sprite = sprite;
            }
            Text typeTxt = allDwItems[i].transform.Find("Text").GetComponent<Text>();
            string typeString = Table_level.data[Table_level.data.Count - i].reward_name;
            // An empty reward name leaves the existing text in place, while the description below
            // is always overwritten, even with an empty string.
            if (!string.IsNullOrEmpty(typeString))
            {
                typeTxt.text = typeString;
            }
            Text detailTxt = allDwItems[i].transform.Find("text").GetComponent<Text>();
            string detailString = Table_level.data[Table_level.data.Count - i].reward_msg;
            detailTxt.text = detailString;
            allMapBtns.Add(allDwItems[allDwItems.Length - i - 1].transform.Find("lightBg/mapIcon").GetComponent<Button>());
        }
        // Runs only after the loop has filled allMapBtns and allTips, because the listener setup
        // indexes into both.
        UpdateBiaoQingIcon();
        UpdateLockIcon();
        AddOnButtonClickEvents();
        AddTipButtonEvent();
    }

    //更新表情icon
    private void UpdateBiaoQingIcon()
    {
        // Only the row at this index shows the avatar with the current experience; e.g. 31 table
        // rows at level 5 puts it on row 26.
        int index = Table_level.data.Count - AccountData.CurLevel();        //当前长度 - 当前等级 = 当前等级的index
        for (int i = 0; i < allDwItems.Length; i++)
        {
            if (i < allDwItems.Length)
            {
                GameObject biaoQingIcon = allDwItems[i].transform.Find("BiaoQingIcon").gameObject;        //角色图标
                Text txt1 = allDwItems[i].transform.Find("ExpText").GetComponent<Text>();                //角色进度文本
                Text txt2 = biaoQingIcon.transform.Find("Text").GetComponent<Text>();                    //角色进度文本
                if (i == index)
                {
                    biaoQingIcon.SetActive(true);
                    txt2.text = AccountData.curExp.ToString();                  //当前等级经验
                    txt1.gameObject.SetActive(true);
                    // The threshold text for row i comes from key Length - i and stays unchanged
                    // when the table has no such key.
                    if (Table_level.data.ContainsKey(allDwItems.Length - i))
                    {
                        txt1.text = Table_level.data[allDwItems.Length - i].exp.ToString();   //右侧滑动条
                    }
                }
                else
                {
                    biaoQingIcon.SetActive(false);
                    txt1.gameObject.SetActive(true);
                    if (Table_level.data.ContainsKey(allDwItems.Length - i))
                    {
                        txt1.text = Table_level.data[allDwItems.Length - i].exp.ToString();   //右侧滑动条
                    }
                }
                // Keeps the avatar's x but moves it to the slider handle's height, so it follows
                // the bar's fill. Local z is then zeroed, so the world-space move cannot leave it
                // at a different depth.
                var posX = biaoQingIcon.transform.position.x;
                var posY = allDwItems[i].transform.Find("Slider/Handle Slide Area/Handle").position.y;
                biaoQingIcon.transform.position = new Vector2(posX, posY);
                biaoQingIcon.transform.localPosition = new Vector3(biaoQingIcon.transform.localPosition.x, biaoQingIcon.transform.localPosition.y, 0);
            }
        }
    }

    //更新解锁状态
    private void UpdateLockIcon()
    {
        // The claim key Length - 1 - i equals this row's allMapBtns index, the same key
        // OnButtonClickEvents writes when a reward is claimed.
        for (int i = 0; i < allDwItems.Length; i++)
        {
            GameObject icon = allDwItems[i].transform.Find("lightBg/mapIcon").gameObject;        //表情列表
            GameObject lockIcon = allDwItems[i].transform.Find("UnLockIcon").gameObject;        //锁icon
            GameObject lightBg = allDwItems[i].transform.Find("lightBg").gameObject;        //解锁背景
            int isUnLock = PlayerPrefs.GetInt("UnLockIcon_" + (allDwItems.Length - 1 - i), 0);
            int unLockType = Table_level.data[allDwItems.Length - i].reward_type;
            int type_id = Table_level.data[allDwItems.Length - i].reward_id;
            // Map rewards, except on the bottom row, take their claimed state from the Map_ flag
            // that UnLockMap sets.
            if ((i != allDwItems.Length - 1) && unLockType == 1)
            {
                isUnLock = PlayerPrefs.GetInt("Map_" + type_id, 0);
            }
            lockIcon.SetActive(isUnLock == 1);
            int curUnLockState = 0;
            // A reward is reachable once its tier's level is at or below the player's current
            // level.
            if (Table_level.data[Table_level.data.Count - i].level <= AccountData.CurLevel())
            {
                curUnLockState = 1;       //当前等级大于解锁等级，才可以解锁
            }
            else
            {
                curUnLockState = 0;
            }
            if (curUnLockState == 1)
            {
                // The bottom row never becomes claimable: it always shows the lock and its
                // background stays hidden.
                if (i != allDwItems.Length - 1)
                {
                    // Unclaimed: the background is shown and pulses between scale 1 and 0.8 every
                    // second. Claimed: its tween is paused and the background is hidden, which
                    // drops the row from GetUpLevelState.
                    if (!lockIcon.activeSelf)
                    {
                        lightBg.transform.localScale = Vector3.one;
                        lightBg.transform.GetComponent<Image>().enabled = true;
                        Tweener tweener;
                        if (!allTweenLightBgs.ContainsKey(lightBg.transform.parent.name))
                        {
                            tweener = lightBg.transform.DOScale(Vector3.one * 0.8f, 1f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
                            tweener.Play();
                            allTweenLightBgs.Add(lightBg.transform.parent.name, tweener);
                        }
                        else
                        {
                            tweener = allTweenLightBgs[lightBg.transform.parent.name];
                            if (tweener.IsPlaying() == false) tweener.Play();
                        }
                    }
                    else
                    {
                        if (allTweenLightBgs.ContainsKey(lightBg.transform.parent.name))
                        {
                            Tweener tweener = allTweenLightBgs[lightBg.transform.parent.name];
                            if (tweener.IsPlaying())
                            {
                                tweener.Pause();
                            }
                        }
                        lightBg.transform.localScale = Vector3.one;
                        lightBg.transform.GetComponent<Image>().enabled = false;
                        lightBg.transform.DOScale(Vector3.one, 1f);
                    }
                }
                else
                {
                    lockIcon.SetActive(true);
                    lightBg.transform.GetComponent<Image>().enabled = false;
                }
            }
            else
            {
                lightBg.transform.GetComponent<Image>().enabled = false;
            }

        }
    }

    //更新段位item的fillAmount大小
    private void UpdateItemFillAmount()
    {
        // Fills rows from the bottom up, one per reached level; e.g. curLevel 3 visits rows
        // Count-1, Count-2 and Count-3. Rows whose index exceeds allDwItems are skipped.
        int curLevel = AccountData.CurLevel();
        for (int i = 0; i < curLevel; i++)
        {
            int index = Table_level.data.Count - 1 - i;
            if (index < allDwItems.Length)
            {
                var fillAmountSprite = allDwItems[index].transform.Find("Item").GetComponent<Image>();
                if (curLevel <= Table_level.data.Count)
                {
                    // No next tier, or a next-tier exp of 0 or less, means there is no threshold,
                    // so the bar is shown full rather than dividing by it.
                    if (curLevel + 1 > Table_level.data.Count || Table_level.data[curLevel + 1].exp <= 0)
                    {
                        fillAmountSprite.fillAmount = 1;
                    }
                    else
                    {
                        // Only the highest reached row shows partial progress toward the next
                        // tier's exp; the rows below it are full.
                        if (i == curLevel - 1) //到达的最高分数
                        {
                            fillAmountSprite.fillAmount = AccountData.curExp / Table_level.data[curLevel + 1].exp;
                        }
                        else
                        {
                            fillAmountSprite.fillAmount = 1;
                        }
                    }
                    // The bottom row is always shown full, whatever the division above gave.
                    if (index == allDwItems.Length - 1)
                    {
                        fillAmountSprite.fillAmount = 1;
                    }
                    // The slider mirrors the fill so the avatar placed on its handle matches the
                    // bar.
                    allDwItems[index].transform.Find("Slider").GetComponent<Slider>().value = fillAmountSprite.fillAmount;
                }
            }
        }
    }

    //按钮点击事件
    private void OnButtonClickEvents(int index = 0)
    {
        // Index 0, the bottom row, only opens the map panel; every other index tries to claim that
        // row's reward.
        if (index == 0)
        {
            UIMgr.Instance.OpenUI("MapPanel", false);
            SoundMgr.Instance.PlaySoundEffect("click");
        }
        else
        {
            //解锁UI
            GameObject item = allMapBtns[index].transform.parent.gameObject;
            // item is the row's lightBg, the parent of the clicked mapIcon; its parent is the row
            // itself.
            Image lockIcon = item.transform.parent.Find("UnLockIcon").GetComponent<Image>();
            GameObject icon = item.transform.Find("mapIcon").gameObject;        //表情列表
            int curLevel = AccountData.CurLevel();        //当前等级
            // Claiming needs the reward's table key (index + 1) to be at or below the current
            // level and the background still enabled. Once claimed, the background is disabled, so
            // a second click cannot grant the reward twice.
            if ((index + 1) <= curLevel && item.transform.GetComponent<Image>().enabled)
            {
                int unLockType = Table_level.data[index + 1].reward_type;
                UnLockType(unLockType, index + 1);       //解锁某个东西

                item.transform.GetComponent<Image>().enabled = false;
                lockIcon.sprite = this.unLockType[1];
                lockIcon.gameObject.SetActive(true);
                //解锁进度背景停止闪烁
                if (allTweenLightBgs.ContainsKey(item.transform.parent.name))
                {
                    Tweener tweener = allTweenLightBgs[item.transform.parent.name];
                    if (tweener.IsPlaying())
                    {
                        tweener.Pause();
                    }
                }
                item.transform.localScale = Vector3.one;
                // Stored under the allMapBtns index, which UpdateLockIcon reads back as Length - 1
                // - i.
                PlayerPrefs.SetInt("UnLockIcon_" + index, 1);
            }
            else
            {
                // The reach-a-higher-rank tip appears only for rewards not yet claimed; a claimed
                // reward falls through to its detail tip below.
                int state = PlayerPrefs.GetInt("UnLockIcon_" + index, 0);
                if (state == 0)
                {
                    TipsMgr.Instance.OpenTips("获得更高段位解锁该奖励", 0);
                }
            }
        }
        // Claimed rewards open their detail tip on the row (mapIcon's grandparent), which OpenTip
        // shows only for killer rewards.
        if (PlayerPrefs.GetInt("UnLockIcon_" + index, 0) == 1)
        {
            int unLockType = Table_level.data[index + 1].reward_type;
            OpenTip(allMapBtns[index].transform.parent.parent, unLockType);
        }
        //段位界面通知opendwUI
        DelegateMgr.Instance.dwTipAnim(GetUpLevelState() == 1);
    }

    //设置按钮点击事件
    private void AddOnButtonClickEvents()
    {
        // Each listener passes a fixed index, so allMapBtns, and therefore allDwItems, needs at
        // least 31 entries.
        allMapBtns[0].onClick.AddListener(() =>
        {
            OnButtonClickEvents(0);
        });
        allMapBtns[1].onClick.AddListener(() =>
        {
            OnButtonClickEvents(1);
        });
        allMapBtns[2].onClick.AddListener(() =>
        {
            OnButtonClickEvents(2);
        });
        allMapBtns[3].onClick.AddListener(() =>
        {
            OnButtonClickEvents(3);
        });
        allMapBtns[4].onClick.AddListener(() =>
        {
            OnButtonClickEvents(4);
        });
        allMapBtns[5].onClick.AddListener(() =>
        {
            OnButtonClickEvents(5);
        });
        allMapBtns[6].onClick.AddListener(() =>
        {
            OnButtonClickEvents(6);
        });
        allMapBtns[7].onClick.AddListener(() =>
        {
            OnButtonClickEvents(7);
        });
        allMapBtns[8].onClick.AddListener(() =>
        {
            OnButtonClickEvents(8);
        });
        allMapBtns[9].onClick.AddListener(() =>
        {
            OnButtonClickEvents(9);
        });
        allMapBtns[10].onClick.AddListener(() =>
        {
            OnButtonClickEvents(10);
        });
        allMapBtns[11].onClick.AddListener(() =>
        {
            OnButtonClickEvents(11);
        });
        allMapBtns[12].onClick.AddListener(() =>
        {
            OnButtonClickEvents(12);
        });
        allMapBtns[13].onClick.AddListener(() =>
        {
            OnButtonClickEvents(13);
        });
        allMapBtns[14].onClick.AddListener(() =>
        {
            OnButtonClickEvents(14);
        });
        allMapBtns[15].onClick.AddListener(() =>
        {
            OnButtonClickEvents(15);
        });
        allMapBtns[16].onClick.AddListener(() =>
        {
            OnButtonClickEvents(16);
        });
        allMapBtns[17].onClick.AddListener(() =>
        {
            OnButtonClickEvents(17);
        });
        allMapBtns[18].onClick.AddListener(() =>
        {
            OnButtonClickEvents(18);
        });
        allMapBtns[19].onClick.AddListener(() =>
        {
            OnButtonClickEvents(19);
        });
        allMapBtns[20].onClick.AddListener(() =>
        {
            OnButtonClickEvents(20);
        });
        allMapBtns[21].onClick.AddListener(() =>
        {
            OnButtonClickEvents(21);
        });
        allMapBtns[22].onClick.AddListener(() =>
        {
            OnButtonClickEvents(22);
        });
        allMapBtns[23].onClick.AddListener(() =>
        {
            OnButtonClickEvents(23);
        });
        allMapBtns[24].onClick.AddListener(() =>
        {
            OnButtonClickEvents(24);
        });
        allMapBtns[25].onClick.AddListener(() =>
        {
            OnButtonClickEvents(25);
        });
        allMapBtns[26].onClick.AddListener(() =>
        {
            OnButtonClickEvents(26);
        });
        allMapBtns[27].onClick.AddListener(() =>
        {
            OnButtonClickEvents(27);
        });
        allMapBtns[28].onClick.AddListener(() =>
        {
            OnButtonClickEvents(28);
        });
        allMapBtns[29].onClick.AddListener(() =>
        {
            OnButtonClickEvents(29);
        });
        allMapBtns[30].onClick.AddListener(() =>
        {
            OnButtonClickEvents(30);
        });

    }

    //解锁数据
    private void UnLockType(int reward_type, int index)
    {
        // index is a Table_level key. Types 0, 1 and 2 grant a killer, a map or currency; any
        // other type grants nothing.
        switch (reward_type)
        {
            case 0:
                UnLockKill(index);
                break;
            case 1:
                UnLockMap(index);
                break;
            case 2:
                GetMoney(index);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 解锁杀手
    /// </summary>
    /// <param name="index"></param>
    private void UnLockKill(int index)
    {
        // A killer id that is already unlocked is not saved again, so claims add no duplicates.
        int type_id = Table_level.data[index].reward_id;
        if (!AccountData.GetUnlockKillIndex().Contains(type_id))
        {
            AccountData.SaveUnlockKillIndex(type_id);
        }
    }

    /// <summary>
    /// 解锁地图
    /// </summary>
    /// <param name="index"></param>
    private void UnLockMap(int index)
    {
        // Only a newly unlocked map is announced, made current, saved and broadcast. The Map_
        // flag, the panel's map index and the delayed map panel happen on every call.
        int type_id = Table_level.data[index].reward_id;
        if (!AccountData.GetUnlockMapIndex().Contains(type_id))
        {
            AccountData.SaveUnlockMapIndex(type_id);
            TipsMgr.Instance.OpenTips("恭喜解锁新地图 " + type_id, 0);
            AccountData.curMapIndex = type_id;
            PlayerPrefs.SetInt("curMapIndex", AccountData.curMapIndex);
            //此处通知，修改当前地图名称
            DelegateMgr.Instance.updateCurrentMapNameTxt?.Invoke(AccountData.curMapIndex);
        }
        PlayerPrefs.SetInt("Map_" + type_id, 1);
        AccountData.mapPanelShowIndex = type_id;
        StartCoroutine(OpenMapPanel());
    }

    /// <summary>
    /// 获取金币和钻石
    /// </summary>
    private void GetMoney(int index)
    {
        // reward_id 0 adds reward_num gold; any other id adds reward_num diamonds.
        int type_id = Table_level.data[index].reward_id;
        int type_num = Table_level.data[index].reward_num;
        //金币
        if (type_id == 0)
        {
            AccountData.ChangeGold(type_num);
        }
        else
        {
            AccountData.ChangeDiamond(type_num);
        }
    }

    //打开地图界面
    IEnumerator OpenMapPanel()
    {
        // The map panel opens half a second after the claim.
        yield return new WaitForSeconds(0.5f);
        UIMgr.Instance.OpenUI("MapPanel", false);
        SoundMgr.Instance.PlaySoundEffect("click");
    }

    /*********  解锁奖励的提示代码  *********/
    //提示框的点击事件
    private void AddTipButtonEvent()
    {
        // Clicking any tip closes every open tip.
        for (int i = 0; i < allTips.Count; i++)
        {
            allTips[i].transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseTip();
            }
        );
        }
    }

    //打开提示界面
    private void OpenTip(Transform parent = null, int reward_type = 0)
    {
        // Runs CloseTip first and opens a tip only if none was already open, so a click while a
        // tip is showing just closes it. The number after the first underscore in the row's name
        // picks the tip, e.g. "Item_5" opens allTips[5]. A name with no underscore makes the Split
        // lookup throw, and since CloseTip has just hidden every tip, the toggle always opens.
        bool isActive = CloseTip();
        if (reward_type == 0 && !isActive)
        {
            if (parent != null)
            {
                if (int.TryParse(parent.name.Split('_')[1], out int index))
                {
                    allTips[index].SetActive(!allTips[index].activeSelf);
                }
            }
        }
    }

    //关闭解锁奖励提示
    private bool CloseTip()
    {
        // Returns true when at least one tip was open and has now been hidden.
        bool isActive = false;
        for (int i = 0; i < allTips.Count; i++)
        {
            if (allTips[i].activeSelf)
            {
                allTips[i].SetActive(false);
                if (!isActive)
                {
                    isActive = true;
                }
            }
        }
        return isActive;
    }

    //得到是否可以升级
    private int GetUpLevelState()
    {
        // Returns 1 as soon as any row's background is enabled, meaning an unclaimed reward is
        // reachable. The result is stored in AccountData and PlayerPrefs as well.
        int defaultIndex = 0;
        for (int i = 0; i < allDwItems.Length; i++)
        {
            GameObject lightBg = allDwItems[i].transform.Find("lightBg").gameObject;        //解锁背景
            if (lightBg.transform.GetComponent<Image>().enabled)
            {
                defaultIndex = 1;
                break;
            }
        }
        AccountData.upLevelState = defaultIndex;//是否可以升级(0是不可以升级，1，可以升级);
        PlayerPrefs.SetInt("upLevelState", AccountData.upLevelState);
        return defaultIndex;
    }

    //自动定位移动位
    public void CenterOnItem(RectTransform target)
    {
        // Moves the target row's center onto viewPointTransform's center by working in the scroll
        // rect's local space. The pixel offset is divided by the scrollable range (content size
        // minus viewport size), subtracted from the current normalized position, clamped to 0..1,
        // and tweened over 1.5 seconds. E.g. content height 3000, viewport 1000 and a y offset of
        // 400 give 0.2, so a position of 0.5 becomes 0.3.
        Vector3 curItemInScrollAnchorPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));
        Debug.Log("Item Anchor Pos In Scroll: " + curItemInScrollAnchorPos);
        Vector3 targetInScrollAnchorPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(viewPointTransform));
        Debug.Log("Target Anchor Pos In Scroll: " + targetInScrollAnchorPos);
        Vector3 offset = targetInScrollAnchorPos - curItemInScrollAnchorPos;
        offset.z = 0;
        //换算归一化位置偏移量
        Vector2 normalizedOffset = new Vector2(offset.x / (contentTransform.rect.width - viewPointTransform.rect.width), offset.y / (contentTransform.rect.height - viewPointTransform.rect.height));
        normalizedOffset = scrollRect.normalizedPosition - normalizedOffset;
        normalizedOffset.x = Mathf.Clamp01(normalizedOffset.x);
        normalizedOffset.y = Mathf.Clamp01(normalizedOffset.y);
        Debug.Log("位置：" + scrollRect.normalizedPosition.y + "  " + normalizedOffset.y);
        DOTween.To(() => scrollRect.normalizedPosition, y => scrollRect.normalizedPosition = y, normalizedOffset, 1.5f);
    }

    /// <summary>
    /// Shifts from the pivot to the rect's center, then converts to world space. E.g. pivot (0,1)
    /// on a 200×100 rect gives an offset of (100,-50).
    /// </summary>
    Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        //pivot position + item size has already been calculated for us
        var pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
            0f);
        var localPosition = target.localPosition + pivotOffset;
        return target.parent.TransformPoint(localPosition);
    }

    /// <summary>
    /// Converts a world point into target's local coordinates, so CenterOnItem compares both
    /// centers in one space.
    /// </summary>
    Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }

    /// <summary>
    /// -1 marks "not yet recorded by Start", which tells OnEnable to skip the position reset.
    /// </summary>
    private float contentInitPosY = -1;

}
