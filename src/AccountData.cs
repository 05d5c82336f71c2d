/*
 * Holds the player's profile in static fields and writes changes to Unity PlayerPrefs under fixed
 * string keys. GetAccountData loads the profile at startup. It first calls GetLoginTime, which
 * compares the stored date with today and then overwrites it, so daily task counters are reloaded
 * only when the previous launch was on the same calendar day. Methods such as ChangeTask,
 * ChangeAchieve, ChangeGold and ChangeDiamond update a field, save its key and fire DelegateMgr
 * callbacks so open panels refresh. Unlocked kill and map indices are kept as underscore-joined
 * integer strings and parsed again on every read. Achievement progress is split into a stage index
 * and a counter for that stage, which GetAchieve adds back together.
 */
using DG.Tweening;
using FrameWork;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameData;
using Random = UnityEngine.Random;

/// <summary>
/// Values start at 0, so as ints they are ChestKey 0, Refit 1, Reward 2, FullScreen 3.
/// </summary>
public enum AdType
{
    ChestKey = 0,
    Refit,
    Reward,
    FullScreen,
}

public enum PanelType
{
    Reward = 0,
    Refit,
    StrongPanel,
}

/// <summary>
/// None is the value boxCurrentState starts with.
/// </summary>
public enum BoxCurrentState
{
    None = 0,
    NotCanGetBox,
}

/// <summary>
/// All state is static and shared, so GetAccountData has to run before any field that mirrors
/// PlayerPrefs is read; until then each field holds its declared default.
/// </summary>
public class AccountData
{
    /// <summary>
    /// A value of 0 makes FromLanguageSettingTxt return text_cn; any other value returns text_en.
    /// </summary>
    public static int language;
    public static string nickName;
    public static int bestScore;
    public static int gold;
    public static int diamond;
    public static int rank;
    // 改造数据 绑定UpgradeDate表对应的speedLevel字段
    public static int speedLevel;
    public static int impactLevel;
    public static int resistanceLevel;
    //当前的关卡ID 绑定Level表中的LevelID字段
    private static int level;
    public static float curExp;
    public static List<int> ballList;
    //当前小球ID
    public static int carId;
    /// <summary>
    /// Saved under "curCarId" by SetCurBallId. PlayerPrefs keys are case-sensitive, so this is a
    /// separate entry from "curCarID", which holds playerCurCarIndex.
    /// </summary>
    public static int curCarId;
    public static List<int> roadList;
    //当前赛道ID
    public static int curRoadId;
    //开箱子钥匙数量
    public static int chestKeyNum;
    public static int lastLevel = 1;
    public static string curLevelExp = "0_0";

    public static bool enableVibration;
    public static bool enableSound;
    public static bool enableMusic;
    public static bool hasRemovedAds;
    /// <summary>
    /// TryAddLoginDay raises this by one for each launch on a calendar date that differs from the
    /// previous launch.
    /// </summary>
    public static int loginDays;
    /// <summary>
    /// Keeps the previous launch's time after GetAccountData has overwritten the stored key with
    /// the current time.
    /// </summary>
    public static string prevLoginTimeStr;
    
    public static bool hasClickedEndless;

    // 记录当前失败计数
    private static int failCount = 0;

    /// <summary>
    /// ChangeTask and GetTask map task ids to these counters as 0 game, 1 champion, 2 kill, 3
    /// obstacle, 4 watch ad, 5 unlock car. This differs from the order in which the fields are
    /// declared.
    /// </summary>
    public static int dailyGameCount = 0;
    public static int dailyChampionCount = 0;
    public static int dailyKillCount = 0;
    public static int dailyWatchADCount = 0;
    public static int dailyObstacleCount = 0;
    public static int dailyUnlockCarCount = 0;

    /// <summary>
    /// Each counter holds progress inside the current achievement stage only. GetAchieve adds the
    /// thresholds of completed stages to get the running total. The ids map to counters the same
    /// way as the daily ones.
    /// </summary>
    public static int dailyGameCount_achieve = 0;
    public static int dailyChampionCount_achieve = 0;
    public static int dailyKillCount_achieve = 0;
    public static int dailyWatchADCount_achieve = 0;
    public static int dailyObstacleCount_achieve = 0;
    public static int dailyUnlockCarCount_achieve = 0;
    //全部成就当前index数组  装换成_xx_xx形式字符串
    public static int[] allAchieveCurIndex = new int[Table_achievement.data.Count];

    /// <summary>
    /// 已解锁障碍物
    /// </summary>
    public static List<Table_obstacle.Data> unlockedObstacle = new List<Table_obstacle.Data>();
    /// <summary>
    /// 已解锁道具
    /// </summary>
    public static List<Table_obstacle.Data> unlockedItem = new List<Table_obstacle.Data>();
    /// <summary>
    /// 已解锁地面
    /// </summary>
    public static List<Table_obstacle.Data> unlockedGround = new List<Table_obstacle.Data>();
    //当前总钻石
    public static int diamondNum = 0;
    public static int curMapIndex = 0;// 默认0 第一个图
    //上次记录的玩家死亡时间
    public static string boxTime = "0_0";
    //宝箱开启时随机的数量 0-4
    public static int boxGetGoldNum = 0;
    //描述宝箱开启当前时的状态  未解锁  剩余时间  可领取
    public static BoxCurrentState boxCurrentState = BoxCurrentState.None;
    //是否有小怪
    public static bool killIsCanCreat = true;
    //小怪是否是道具
    public static bool killIsProp = false;
    public static List<int> allPlayerPaiMing = new List<int>();
    public static int playerCurCarIndex = 0;
    /// <summary>
    /// Evaluated once, when the type is initialised and playerCurCarIndex is still 0, so it starts
    /// at 0. Each car owns a block of five material indices, so car 2's block begins at 10.
    /// </summary>
    public static int curCarMaterialIndex = playerCurCarIndex * 5;//默认第一个皮肤
    /// <summary>
    /// Built once from the initial playerCurCarIndex, so it reads "Car_0" and does not follow later
    /// changes to that field.
    /// </summary>
    public static string curLookupCarName = "Car_" + playerCurCarIndex;
    public static int carNums = 10;
    public static int carMaxNums = 10;

    public static int mapNums = 4;

    //播放结束宝箱动画
    public static bool playEndGetBoxAnim = false;

    public static List<GameObject> allOverTaskObj = new List<GameObject>();
    public static List<GameObject> allOverAchieveObj = new List<GameObject>();

    public static AdType adType;
    public static PanelType panelType;

    //测试广告ID
    public string aD_ID = "YOUR_AD_UNIT_ID";

    public static string gamePlayerCarName = "GameCar_";
    public static bool loadingIsOver = false;
    public static float loadTime = 5;

    public static bool gameIsOver = true;//游戏进行中设置为false 游戏结束设置为true
    public static bool startCreatObstacle = false;

    public static float yPosUpZ;
    public static float yPosDownZ;
    /// <summary>
    /// LevelUp sets this to 1 and saves it under "upLevelState"; GetAccountData does not read that
    /// key back.
    /// </summary>
    public static int upLevelState = 0;
    public static int boxOpenPos = -1;
    public static int taskBoxIsGet = 0; //1获取 0未获取
    public static int mapPanelShowIndex = 0;

    /// <summary>
    /// Zero means not yet filled. FromLevelGetPlayerNums fills it on first use and keeps that value
    /// afterwards.
    /// </summary>
    public static int curGamePlayerNums = 0;

    /// <summary>
    /// Loads every persisted value into the static fields; call it once at startup before other
    /// code reads them.
    /// </summary>
    public static void GetAccountData()
    {
        // The fallback is the in-memory value, which is 0 on a first run because of the field
        // initialiser.
        curCarMaterialIndex = PlayerPrefs.GetInt("curCarSkinID", curCarMaterialIndex);
        playerCurCarIndex = PlayerPrefs.GetInt("curCarID", playerCurCarIndex);
        language = PlayerPrefs.GetInt("Language", 0);
        bestScore = PlayerPrefs.GetInt("bestScore",0);
        gold = PlayerPrefs.GetInt("Gold", 0);
        diamond = PlayerPrefs.GetInt("Diamond", 0);
        nickName = PlayerPrefs.GetString("nickName", "player");
        rank = PlayerPrefs.GetInt("Rank", 0);
        speedLevel = PlayerPrefs.GetInt("Speed", 0);
        impactLevel = PlayerPrefs.GetInt("Impact", 0);
        resistanceLevel = PlayerPrefs.GetInt("Resistance", 0);
        level = PlayerPrefs.GetInt("Level", 1);
        lastLevel = PlayerPrefs.GetInt("LastLevel", 1);
        failCount = PlayerPrefs.GetInt("FailCount", 0);
        curExp = PlayerPrefs.GetFloat("CurExp", 0);
        curMapIndex = PlayerPrefs.GetInt("curMapIndex", 0);
        // GetLoginTime stores today's date as it checks, so this is true only if an earlier launch
        // saved the same date. On a new day the six daily counters and taskBoxIsGet keep their
        // in-memory values, which are zeros at a fresh start.
        bool sameDay = GetLoginTime();
        if (sameDay)
        {
            dailyChampionCount = PlayerPrefs.GetInt("DailyChampionCount", 0);
            dailyGameCount = PlayerPrefs.GetInt("DailyGameCount", 0);
            dailyKillCount = PlayerPrefs.GetInt("DailyKillCount", 0);
            dailyObstacleCount = PlayerPrefs.GetInt("DailyObstacleCount", 0);
            dailyUnlockCarCount = PlayerPrefs.GetInt("DailyUnlockCarCount", 0);
            dailyWatchADCount = PlayerPrefs.GetInt("DailyWatchADCount", 0);
            taskBoxIsGet = PlayerPrefs.GetInt("taskBoxIsGet", 0);
        }
        dailyChampionCount_achieve = PlayerPrefs.GetInt("DailyChampionCount_achieve", 0);
        dailyGameCount_achieve = PlayerPrefs.GetInt("DailyGameCount_achieve", 0);
        dailyKillCount_achieve = PlayerPrefs.GetInt("DailyKillCount_achieve", 0);
        dailyObstacleCount_achieve = PlayerPrefs.GetInt("DailyObstacleCount_achieve", 0);
        dailyUnlockCarCount_achieve = PlayerPrefs.GetInt("DailyUnlockCarCount_achieve", 0);
        dailyWatchADCount_achieve = PlayerPrefs.GetInt("DailyWatchADCount_achieve", 0);
        // Reallocated to the table size and then filled from the "achieveIndex_<i>" keys by the
        // loop below, so any stage index already held in memory is discarded.
        allAchieveCurIndex = new int[Table_achievement.data.Count];
        //初始钥匙数量
        chestKeyNum = PlayerPrefs.GetInt("chestKeyNum", 0);

        enableVibration = PlayerPrefs.GetInt("enableVibration", 1) != 0;
        enableSound = PlayerPrefs.GetInt("enableSound", 1) != 0;
        enableMusic = PlayerPrefs.GetInt("enableMusic", 1) != 0;
        hasRemovedAds = PlayerPrefs.GetInt("hasRemovedAds", 0) != 0;

        loginDays = PlayerPrefs.GetInt("loginDays", 0);
        prevLoginTimeStr = PlayerPrefs.GetString("prevLoginTime_str", "");
        // The previous time is compared first and overwritten afterwards. The value is written
        // with DateTime.ToString and read back with Convert.ToDateTime in TryAddLoginDay, so both
        // sides use the current culture's format.
        DateTime curDateTime = DateTime.Now;
        TryAddLoginDay(prevLoginTimeStr, curDateTime);
        // 覆盖为最新的登录时间
        PlayerPrefs.SetString("prevLoginTime_str", curDateTime.ToString());

        hasClickedEndless = PlayerPrefs.GetInt("hasClickedEndless", 0) != 0;



        // The fallback is the current GameData value, so a missing key leaves it unchanged.
        GameData.Instance.getFreeAwardNum = PlayerPrefs.GetInt("GetFreeAwardNum", GameData.Instance.getFreeAwardNum);
        diamondNum = PlayerPrefs.GetInt("diamondNum", 0);

        for (int i = 0; i < Table_achievement.data.Count; i++)
        {
            allAchieveCurIndex[i] = PlayerPrefs.GetInt("achieveIndex_" + i,0);
        }

        if (sameDay)
        {
            taskBoxIsGet = PlayerPrefs.GetInt("taskBoxIsGet", 0);
        }

        GetUnlockKillIndex();
        GetUnlockMapIndex();
    }

    #region  任务部分

    //任务数据赋值
    public static void ChangeTask(int id,bool get = false)
    {
        // Ids at or beyond the end of the task table return before anything changes and before the
        // tip callback fires.
        if (id >= Table_task.data.Count)
        {
            return;
        }
        Table_task.Data curData = Table_task.data[id];
        // Each case adds one to its counter and clamps it to the task's task_number; with get set
        // it jumps straight to task_number. For a target of 3 and a count of 2, one call gives 3
        // and a further call still gives 3. An id that has a table row but no case changes
        // nothing, yet still fires taskTipAnim.
        switch (id)
        {
            case 0:
                dailyGameCount++;
                if (dailyGameCount > curData.task_number)
                {
                    dailyGameCount = curData.task_number;
                }
                if (get)
                {
                    dailyGameCount = curData.task_number;
                }
                PlayerPrefs.SetInt("DailyGameCount",dailyGameCount);
                break;
            case 1:
                dailyChampionCount++;
                if (dailyChampionCount > curData.task_number)
                {
                    dailyChampionCount = curData.task_number;
                }
                if (get)
                {
                    dailyChampionCount = curData.task_number;
                }
                PlayerPrefs.SetInt("DailyChampionCount", dailyChampionCount);
                break;
            case 2:
                dailyKillCount++;
                if (dailyKillCount > curData.task_number)
                {
                    dailyKillCount = curData.task_number;
                }
                if (get)
                {
                    dailyKillCount = curData.task_number;
                }
                PlayerPrefs.SetInt("DailyKillCount", dailyKillCount);
                break;
            case 3:
                dailyObstacleCount++;
                if (dailyObstacleCount > curData.task_number)
                {
                    dailyObstacleCount = curData.task_number;
                }
                if (get)
                {
                    dailyObstacleCount = curData.task_number;
                }
                PlayerPrefs.SetInt("DailyObstacleCount", dailyObstacleCount);
                break;
            case 4:
                dailyWatchADCount++;
                if (dailyWatchADCount > curData.task_number)
                {
                    dailyWatchADCount = curData.task_number;
                }
                if (get)
                {
                    dailyWatchADCount = curData.task_number;
                }
                PlayerPrefs.SetInt("DailyWatchADCount", dailyWatchADCount);
                break;
            case 5:
                dailyUnlockCarCount++;
                if (dailyUnlockCarCount > curData.task_number)
                {
                    dailyUnlockCarCount = curData.task_number;
                }
                if (get)
                {
                    dailyUnlockCarCount = curData.task_number;
                }
                PlayerPrefs.SetInt("DailyUnlockCarCount", dailyUnlockCarCount);
                break;
        }
        // Fires after the save, so listeners read the updated counter.
        Singleton<DelegateMgr>.Instance.taskTipAnim?.Invoke();
    }
    //获取任务数据数量
    public static int GetTask(int id)
    {
        // Returns the same counters that ChangeTask uses; any id outside 0 to 5 reads as 0.
        switch (id)
        {
            case 0:
                return dailyGameCount;
            case 1:
                return dailyChampionCount;
            case 2:
                return dailyKillCount;
            case 3:
                return dailyObstacleCount;
            case 4:
                return dailyWatchADCount;
            case 5:
                return dailyUnlockCarCount;
        }

        return 0;
    }

    //是否有可领取任务
    public static bool GetCurTaskState()
    {
        // A task counts as claimable when its counter equals its target exactly and its "task_<i>"
        // flag is still 0. The first match ends the search.
        bool isCan = false;
        for (int i = 0; i < Table_task.data.Count; i++)
        {
            Table_task.Data data = Table_task.data[i];
            if (GetTask(i) == data.task_number && PlayerPrefs.GetInt("task_"+i,0) == 0)
            {
                if (!isCan)
                {
                    isCan = true;
                    break;
                }
            }
        }

        // Achievements are checked only if no task qualified. The cumulative total from GetAchieve
        // is compared with >= against the current stage's threshold. For stages [5,10] at stage
        // index 1 with counter 0, the total is 5 against a threshold of 10, so nothing is
        // claimable yet.
        if (!isCan)
        {
            for (int i = 0; i < Table_achievement.data.Count; i++)
            {
                Table_achievement.Data data = Table_achievement.data[i];
                int curIndex = allAchieveCurIndex[i];
                if (GetAchieve(i) >= data.ach_number[curIndex] && PlayerPrefs.GetInt("achieve_" + i, 0) == 0)
                {
                    if (!isCan)
                    {
                        isCan = true;
                        break;
                    }
                }
            }
        }

        return isCan;
    }

    #endregion



    #region 成就部分

    /// <summary>
    /// Adds one step to achievement id. With get set and the stage counter above the current
    /// threshold, the counter resets to 0 and the stage index moves up one. For stages [5,10] at
    /// index 0 with counter 5, a get call makes the counter 6, which is above 5, so the counter
    /// becomes 0 and the index becomes 1. The counter is then clamped to the threshold of whatever
    /// stage is current, and both values are saved.
    /// </summary>
    public static void ChangeAchieve(int id,bool get = false)
    {
        // Ids past the achievement table return without saving or firing the tip.
        if (id >= Table_achievement.data.Count)
        {
            return;
        }
        List<int> dataStep = Table_achievement.data[id].ach_number;
        int curIndex = allAchieveCurIndex[id];
        switch (id)
        {
            case 0:
                // The increment runs before the get check. A counter held at its threshold
                // therefore becomes threshold plus one on a claiming call and passes the strict
                // greater-than test.
                dailyGameCount_achieve++;
                if (get)
                {
                    if (dailyGameCount_achieve > (dataStep[curIndex]))
                    {
                        dailyGameCount_achieve = 0;
                        allAchieveCurIndex[id] += 1;
                        curIndex = allAchieveCurIndex[id];
                        // When the index passes the last stage, only the local copy is pulled back
                        // here. That keeps the saved "achieveIndex_" value inside the table; the
                        // array entry is clamped after the switch.
                        if (curIndex >= dataStep.Count)
                        {
                            curIndex = dataStep.Count-1;
                        }
                    }
                }
                // Without get, a counter that passes the threshold is held at it. With a threshold
                // of 5 and a counter of 5, the next call gives 6, which is clamped back to 5.
                if (curIndex < dataStep.Count && dailyGameCount_achieve > (dataStep[curIndex]))
                {
                    dailyGameCount_achieve = dataStep[curIndex];
                }
                // Saves the counter and the local, already-clamped stage index under separate
                // keys.
                PlayerPrefs.SetInt("DailyGameCount_achieve", dailyGameCount_achieve);
                PlayerPrefs.SetInt("achieveIndex_" + id, curIndex);
                break;
            case 1:
                dailyChampionCount_achieve++;
                if (get)
                {
                    if (dailyChampionCount_achieve > dataStep[curIndex])
                    {
                        dailyChampionCount_achieve = 0;
                        allAchieveCurIndex[id] += 1;
                        curIndex = allAchieveCurIndex[id];
                        if (curIndex >= dataStep.Count)
                        {
                            curIndex = dataStep.Count-1;
                        }
                    }
                }
                if (curIndex < dataStep.Count && dailyChampionCount_achieve > (dataStep[curIndex]))
                {
                    dailyChampionCount_achieve = dataStep[curIndex];
                }
                PlayerPrefs.SetInt("DailyChampionCount_achieve", dailyChampionCount_achieve);
                PlayerPrefs.SetInt("achieveIndex_" + id, curIndex);
                break;
            case 2:
                dailyKillCount_achieve++;
                if (get)
                {
                    if (dailyKillCount_achieve > dataStep[curIndex])
                    {
                        dailyKillCount_achieve = 0;
                        allAchieveCurIndex[id] += 1;
                        curIndex = allAchieveCurIndex[id];
                        if (curIndex >= dataStep.Count)
                        {
                            curIndex = dataStep.Count-1;
                        }
                    }
                }
                if (curIndex < dataStep.Count && dailyKillCount_achieve > (dataStep[curIndex]))
                {
                    dailyKillCount_achieve = dataStep[curIndex];
                }
                PlayerPrefs.SetInt("DailyKillCount_achieve", dailyKillCount_achieve);
                PlayerPrefs.SetInt("achieveIndex_" + id, curIndex);
                break;
            case 3:
                dailyObstacleCount_achieve++;
                if (get)
                {
                    if (dailyObstacleCount_achieve > dataStep[curIndex])
                    {
                        dailyObstacleCount_achieve = 0;
                        allAchieveCurIndex[id] += 1;
                        curIndex = allAchieveCurIndex[id];
                        if (curIndex >= dataStep.Count)
                        {
                            curIndex = dataStep.Count-1;
                        }
                    }
                }
                if (curIndex < dataStep.Count && dailyObstacleCount_achieve > (dataStep[curIndex]))
                {
                    dailyObstacleCount_achieve = dataStep[curIndex];
                }
                PlayerPrefs.SetInt("DailyObstacleCount_achieve", dailyObstacleCount_achieve);
                PlayerPrefs.SetInt("achieveIndex_" + id, curIndex);
                break;
            case 4:
                dailyWatchADCount_achieve++;
                if (get)
                {
                    if (dailyWatchADCount_achieve > dataStep[curIndex])
                    {
                        dailyWatchADCount_achieve = 0;
                        allAchieveCurIndex[id] += 1;
                        curIndex = allAchieveCurIndex[id];
                        if (curIndex >= dataStep.Count)
                        {
                            curIndex = dataStep.Count-1;
                        }
                    }
                }
                if (curIndex < dataStep.Count && dailyWatchADCount_achieve > (dataStep[curIndex]))
                {
                    dailyWatchADCount_achieve = dataStep[curIndex];
                }
                PlayerPrefs.SetInt("DailyWatchADCount_achieve", dailyWatchADCount_achieve);
                PlayerPrefs.SetInt("achieveIndex_" + id, curIndex);
                break;
            case 5:
                dailyUnlockCarCount_achieve++;
                if (get)
                {
                    if (dailyUnlockCarCount_achieve > dataStep[curIndex])
                    {
                        dailyUnlockCarCount_achieve = 0;
                        allAchieveCurIndex[id] += 1;
                        curIndex = allAchieveCurIndex[id];
                        if (curIndex >= dataStep.Count)
                        {
                            curIndex = dataStep.Count-1;
                        }
                    }
                }
                if (curIndex < dataStep.Count && dailyUnlockCarCount_achieve > (dataStep[curIndex]))
                {
                    dailyUnlockCarCount_achieve = dataStep[curIndex];
                }
                PlayerPrefs.SetInt("DailyUnlockCarCount_achieve", dailyUnlockCarCount_achieve);
                PlayerPrefs.SetInt("achieveIndex_" + id, curIndex);
                break;
        }
        // The stage in memory stays on the table, as the saved one does.
        allAchieveCurIndex[id] = Mathf.Min(allAchieveCurIndex[id], dataStep.Count - 1);
        Singleton<DelegateMgr>.Instance.taskTipAnim?.Invoke();
    }

    /// <summary>
    /// Returns total progress: the sum of the thresholds of all completed stages plus the current
    /// stage counter. For stages [5,10,20] at index 2 with counter 4, the result is 5 + 10 + 4 =
    /// 19. It relies on allAchieveCurIndex[id] staying inside ach_number, which ChangeAchieve keeps
    /// true.
    /// </summary>
    public static int GetAchieve(int id)
    {
        List<int> dataStep = Table_achievement.data[id].ach_number;
        int curIndex = allAchieveCurIndex[id];
        //计算上级基础
        int finishedStagesTotal = 0;
        // Adds up only the stages below the current index; stage 0 contributes nothing.
        for (int i = 0; i < curIndex; i++)
        {
            finishedStagesTotal += dataStep[i];
        }
        switch (id)
        {
            case 0:
                return dailyGameCount_achieve+finishedStagesTotal;
            case 1:
                return dailyChampionCount_achieve+finishedStagesTotal;
            case 2:
                return dailyKillCount_achieve+finishedStagesTotal;
            case 3:
                return dailyObstacleCount_achieve+finishedStagesTotal;
            case 4:
                return dailyWatchADCount_achieve+finishedStagesTotal;
            case 5:
                return dailyUnlockCarCount_achieve+finishedStagesTotal;
        }

        return 0;
    }

    #endregion

    /// <summary>
    /// Saves the choice at once; 0 selects the Chinese column and any other value the English one.
    /// </summary>
    public static void ChangeLanguage(int curLanguage = 0)
    {
        language = curLanguage;
        PlayerPrefs.SetInt("Language", language);
    }

    /// <summary>
    /// No upper limit is checked here; SpeedCost returns 0 once no upgrade row matches the new
    /// level.
    /// </summary>
    public static void UpSpeed()
    {
        speedLevel++;
        PlayerPrefs.SetInt("Speed", speedLevel);
    }
    public static void UpImpact()
    {
        impactLevel++;
        PlayerPrefs.SetInt("Impact", impactLevel);
    }
    public static void UpResistance()
    {
        resistanceLevel++;
        PlayerPrefs.SetInt("Resistance", resistanceLevel);
    }

    /// <summary>
    /// Raises the level by one up to a cap and sets upLevelState to 1. The icon callback runs
    /// before upLevelState is written to PlayerPrefs.
    /// </summary>
    public static void LevelUp()
    {
        level++;
        // The cap is 31. In FromLevelGetDuanWeiLevel, 31 falls in the band up to 35, tier 6, so
        // tier 7 is never reached through this method.
        if (level > 31)
        {
            level = 31;
        }
        PlayerPrefs.SetInt("Level", level);
        upLevelState = 1;
        Singleton<DelegateMgr>.Instance.updatePlayerDwIcon?.Invoke();
        PlayerPrefs.SetInt("upLevelState",upLevelState);
    }

    //当前level值对应段位图片
    public static int CurLevel()
    {
        // Reloads level from PlayerPrefs on every call, so the value saved by LevelUp or
        // ResetSegment replaces whatever is in memory.
        level = PlayerPrefs.GetInt("Level", 1);
        return level;
    }

    /// <summary>
    /// 获取速度升级费用
    /// </summary>
    /// <returns></returns>
    public static int SpeedCost()
    {
        // Scans the upgrade table for the row whose car_speed_level equals the current level and
        // returns its speed_cost. It returns 0 when no row matches. If several rows match, the
        // table's enumeration order decides which one is used.
        foreach (var item in Table_refit_upgrade.data)
        {
            if (item.Value.car_speed_level == speedLevel)
            {
                return item.Value.speed_cost;
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取爆发升级费用
    /// </summary>
    /// <returns></returns>
    public static int ImpactCost()
    {
        // Matches rows on car_impact_level and returns that row's speed_cost column.
        foreach (var item in Table_refit_upgrade.data)
        {
            if (item.Value.car_impact_level == impactLevel)
            {
                return item.Value.speed_cost;
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取防御升级费用
    /// </summary>
    /// <returns></returns>
    public static int ResistanceCost()
    {
        // Matches rows on car_resistance_level and returns that row's speed_cost column.
        foreach (var item in Table_refit_upgrade.data)
        {
            if (item.Value.car_resistance_level == resistanceLevel)
            {
                return item.Value.speed_cost;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns a resource path under "DuanWei/"; an argument of 0 means use the current level. A
    /// row with a matching level wins. Otherwise a level at or above the table's Count uses the
    /// icon stored under key Count-1, and any other level yields an empty string.
    /// </summary>
    public static string LoadPlayerDuanWeiImg(int levelT = 0)
    {
        if (levelT == 0)
        {
            levelT = level;
        }
        foreach (var item in Table_level.data)
        {
            if (item.Value.level == levelT)
            {
                return "DuanWei/" + item.Value.level_icon;
            }
        }

        if (levelT >= Table_level.data.Count)
        {
            return "DuanWei/" + Table_level.data[Table_level.data.Count-1].level_icon;
        }
        
        return "";
    }


    /// <summary>
    /// Looks up text_id and returns text_cn when language is 0, or text_en for any other value.
    /// </summary>
    public static string FromLanguageSettingTxt(string text_id)
    {
        Table_text_language.data.TryGetValue(text_id, out Table_text_language.Data curLanguageData);
        if (language != 0)
        {
            return curLanguageData.text_en;
        }

        return curLanguageData.text_cn;

    }



    #region 失败计数

    public static int GetFailCount()
    {
        return failCount;
    }

    /// <summary>
    /// Any positive argument adds exactly one, whatever its size; zero or a negative value resets
    /// the count to 0. Both paths save FailCount.
    /// </summary>
    public static void SetFailCount(int i)
    {
        if (i > 0)
        {
            failCount++;
            PlayerPrefs.SetInt("FailCount", failCount);
        }
        else
        {
            failCount = 0;
            PlayerPrefs.SetInt("FailCount", failCount);
        }
    }

    #endregion

    /// <summary>
    /// Only a strictly higher score is stored; a tie leaves both the field and the key unchanged.
    /// </summary>
    public static void SetBestScore(int score)
    {
        if(score > bestScore)
        {
            bestScore = score;
            PlayerPrefs.SetInt("bestScore", score);
        }
    }



    #region 金币和钻石是否足够
    /// <summary>
    /// 获取当前金币数量
    /// </summary>
    /// <param name="diff"></param>
    public static void ChangeGold(int diff)
    {
        // A negative diff spends gold. The sum is stored as it is, with no lower bound applied
        // here.
        gold += diff;
        // Every gold change, gain or spend, also resets boxGetGoldNum to 0.
        boxGetGoldNum = 0;
        // The text and upgrade-tip callbacks receive the new total before it is saved.
        Singleton<DelegateMgr>.Instance.updateGoldTxt?.Invoke(gold);
        Singleton<DelegateMgr>.Instance.updateUpTipIcon?.Invoke();
        Singleton<DelegateMgr>.Instance.updateGoldTxt_TaskPanel?.Invoke(gold);
        Singleton<DelegateMgr>.Instance.updateGoldTxt_SkinPanel?.Invoke(gold);
        Singleton<DelegateMgr>.Instance.updateGoldTxt_AchievementPanel?.Invoke(gold);
        PlayerPrefs.SetInt("Gold", gold);
    }

    /// <summary>
    /// 改变当前钻石数量
    /// </summary>
    /// <param name="diff"></param>
    public static void ChangeDiamond(int diff)
    {
        // Changes diamondNum, not the diamond field loaded from "Diamond"; the two are kept under
        // separate keys.
        diamondNum += diff;
        Singleton<DelegateMgr>.Instance.updateDiamondNumTxt?.Invoke(diamondNum);
        Singleton<DelegateMgr>.Instance.updateDiamondTxt_TaskPanel?.Invoke(diamondNum);
        Singleton<DelegateMgr>.Instance.updateDiamondTxt_SkinPanel?.Invoke(diamondNum);
        Singleton<DelegateMgr>.Instance.updateDiamondTxt_AchievementPanel?.Invoke(diamondNum);
        PlayerPrefs.SetInt("diamondNum",diamondNum);
    }
    #endregion


    public static void ChangeRank(int diff)
    {
        rank += diff;
        PlayerPrefs.SetInt("Rank", rank);
    }

    /// <summary>
    /// Appends the id without a duplicate check and saves the whole list as JSON under "ballList".
    /// Unless isDefault is set, the id also becomes the current one through SetCurBallId. ballList
    /// has to be assigned before this call; GetAccountData does not assign it.
    /// </summary>
    public static void GainBallId(int ballId, bool isDefault = false)
    {
        ballList.Add(ballId);
        PlayerPrefs.SetString("ballList", JsonConvert.SerializeObject(ballList));
        if (!isDefault)
        {
            SetCurBallId(ballId);
        }
    }

    /// <summary>
    /// The parameter hides the static carId field; only curCarId is written, and it is saved only
    /// when it actually changes.
    /// </summary>
    public static void SetCurBallId(int carId)
    {
        if (curCarId != carId)
        {
            curCarId = carId;
            PlayerPrefs.SetInt("curCarId", curCarId);
        }
    }

    /// <summary>
    /// Same pattern as GainBallId: no duplicate check, and the full list is saved as JSON under
    /// "roadList".
    /// </summary>
    public static void GainRoadId(int roadId)
    {
        roadList.Add(roadId);
        PlayerPrefs.SetString("roadList", JsonConvert.SerializeObject(roadList));
    }

    public static void SetCurRoadId(int roadId)
    {
        if (curRoadId != roadId)
        {
            curRoadId = roadId;
            PlayerPrefs.SetInt("curRoadId", curRoadId);
        }
    }

    /// <summary>
    /// 通过关卡进度解锁赛道
    /// </summary>
    public static void TryGainNewRoad_LevelPassed()
    {
    }

    /// <summary>
    /// 通过无尽最高分解锁赛道   (在最高分发生变化的地方调用该方法)
    /// </summary>
    public static void TryGainNewRoad_EndlessScore()
    {
    }

    /// <summary>
    /// 通过进入游戏天数解锁赛道   (在登录函数的末尾调用该方法)
    /// </summary>
    public static void TryGainNewRoad_Login()
    {
    }

    /// <summary>
    /// Saved as 1 or 0 and read back with != 0. Turning vibration on also vibrates the device once
    /// straight away.
    /// </summary>
    public static void SetVibrationEnabled(bool enabled)
    {
        enableVibration = enabled;
        PlayerPrefs.SetInt("enableVibration", enableVibration ? 1 : 0);
        if (enableVibration)
        {
            Handheld.Vibrate();
        }
    }
    public static void SetSoundEnabled(bool enabled)
    {
        enableSound = enabled;
        PlayerPrefs.SetInt("enableSound", enableSound ? 1 : 0);
    }
    public static void SetMusicEnabled(bool enabled)
    {
        enableMusic = enabled;
        PlayerPrefs.SetInt("enableMusic", enableMusic ? 1 : 0);
    }

    /// <summary>
    /// Counts a login day when there is no previous time string or when the calendar date differs.
    /// Because year, month and day are compared, launches at 23:59 and 00:01 count as two days,
    /// while several launches on one date add nothing.
    /// </summary>
    public static void TryAddLoginDay(string prevLoginTime_str, DateTime nowDateTime)
    {
        if (prevLoginTime_str == "")
        {
            //第一次登录游戏
            AddLoginDay();
            return;
        }
        // Parses the string that GetAccountData wrote with DateTime.ToString on the previous
        // launch.
        DateTime lastLoginDateTime = Convert.ToDateTime(prevLoginTime_str);
        if (nowDateTime.Year != lastLoginDateTime.Year || nowDateTime.Month != lastLoginDateTime.Month || nowDateTime.Day != lastLoginDateTime.Day)
        {
            AddLoginDay();
        }
    }

    /// <summary>
    /// Saves the new count and then runs the login-based road unlock check.
    /// </summary>
    private static void AddLoginDay()
    {
        loginDays++;
        PlayerPrefs.SetInt("loginDays", loginDays);
        TryGainNewRoad_Login();
    }

    public static void SetHasClickedEndless(bool flag)
    {
        hasClickedEndless = flag;
        PlayerPrefs.SetInt("hasClickedEndless", hasClickedEndless ? 1 : 0);
    }


    /// <summary>
    /// Caches the size of GameData.Instance.PosList on the first call. Later calls return the
    /// cached count until curGamePlayerNums is set back to 0.
    /// </summary>
    public static int FromLevelGetPlayerNums()
    {
        if (curGamePlayerNums == 0)
        {
            curGamePlayerNums = GameData.Instance.PosList.Count;
        }
        return curGamePlayerNums;
    }

    /// <summary>
    /// Zeroes all three upgrade levels and saves them, so the cost lookups restart from level 0.
    /// </summary>
    public static void ResetAttribute()
    {
        speedLevel = 0;
        impactLevel = 0;
        resistanceLevel = 0;
        PlayerPrefs.SetInt("Speed", speedLevel);
        PlayerPrefs.SetInt("Impact", impactLevel);
        PlayerPrefs.SetInt("Resistance", resistanceLevel);
    }

    public static void ResetSegment()
    {
        level = 1;
        PlayerPrefs.SetInt("Level", level);
    }


    /// <summary>
    /// Maps level into tiers: 1 to 5 gives 1, then each band of six levels adds one (6 to 11 gives
    /// 2, 12 to 17 gives 3, up to 30 to 35 giving 6), and anything above 35 gives 7. For example,
    /// level 12 gives tier 3.
    /// </summary>
    public static int FromLevelGetDuanWeiLevel()
    {
        int dwLevel = 1;//1-7
        if (level <= 5)
        {
            dwLevel = 1;
        }
        else if (level <= 11)
        {
            dwLevel = 2;
        }
        else if (level <= 17)
        {
            dwLevel = 3;
        }
        else if (level <= 23)
        {
            dwLevel = 4;
        }
        else if (level <= 29)
        {
            dwLevel = 5;
        }
        else if (level <= 35)
        {
            dwLevel = 6;
        }
        else
        {
            dwLevel = 7;
        }
        return dwLevel;
    }

    /// <summary>
    /// Returns [tier, level % 6]. The remainder restarts at each multiple of six: level 5 gives
    /// [1,5], level 6 gives [2,0], level 11 gives [2,5] and level 12 gives [3,0].
    /// </summary>
    public static int[] FromLevelGetDwAndXinXinNum()
    {
        int[] dwAndXinXinNum = new int[2];
        int dwLevel = FromLevelGetDuanWeiLevel();
        int xinXinNum = level % 6;
        dwAndXinXinNum[0] = dwLevel;
        dwAndXinXinNum[1] = xinXinNum;
        return dwAndXinXinNum;
    }


    #region 玩家宝箱获取时间
    /// <summary>
    /// 时间格式  "0_0"  分_秒
    /// 计算 解锁宝箱时间
    /// </summary>
    /// <returns></returns>
    public static long Get_LeadTime()
    {
        //当前时间
        string curTime = GetCurrentTime();
        Debug.Log(curTime);
        // The current time is formatted by GetCurrentTime and parsed back, which drops sub-second
        // precision before the subtraction.
        DateTime now = Convert.ToDateTime(curTime);
        // This local hides the static boxTime field and leaves it untouched. A missing or empty
        // "unLockBoxTime" key makes the method return -1.
        string boxTime = PlayerPrefs.GetString("unLockBoxTime", "");
        if (boxTime != "")
        {
            DateTime unlockTime = Convert.ToDateTime(boxTime);
            // Elapsed time is now minus the saved unlock time, turned into whole seconds. For 1
            // day 2 h 3 min 4 s the result is 86400 + 7200 + 180 + 4 = 93784. If the clock was set
            // back, each component and the total are negative.
            TimeSpan mTime = now - unlockTime;
            //天、时、分转秒
            return mTime.Days* 3600* 24 + mTime.Hours * 3600 + mTime.Minutes * 60 + mTime.Seconds;
        }
        return -1;
    }
    /// <summary>
    /// 格式化宝箱剩余时间
    /// </summary>
    /// <returns></returns>
    public static string LeadTimeFormatting()
    {
        //已经过去的秒数
        long leadTime = Get_LeadTime();
        //如果为-1 返回空字符串
        if (leadTime == -1)
        {
            // -1 from Get_LeadTime means no unlock time is stored.
            return "";
        }
        //转换成分秒 返回
        long fen = leadTime / 60;//整除---整数
        long miao = leadTime % 60;//整除---整数

        return fen + "_" + miao;
    }

    /// <summary>
    /// 获取当前时间
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentTime()
    {
        // Builds "year-month-day hour:minute:second" with no zero padding; Get_LeadTime parses it
        // with Convert.ToDateTime.
        int hour = DateTime.Now.Hour;
        int minute = DateTime.Now.Minute;
        int second = DateTime.Now.Second;
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        return year + "-" + month + "-" + day + " " + hour + ":" + minute + ":" + second;
    }
    #endregion

    #region 开宝箱部分
    /// <summary>
    /// Joins allBoxIndex with underscores under "allBoxIndex". A single element gets a trailing
    /// underscore, so [3] gives "3_", while [3,5] gives "3_5" and an empty list gives "".
    /// </summary>
    public static void SaveAllBoxIndex()
    {
        string outStr = "";
        for (int i = 0; i < allBoxIndex.Count; i++)
        {
            if (i != (allBoxIndex.Count - 1) || allBoxIndex.Count == 1)
            {
                outStr += allBoxIndex[i] + "_";
            }
            else
            {
                outStr += allBoxIndex[i];
            }
        }
        PlayerPrefs.SetString("allBoxIndex", outStr);
    }

    #endregion

    #region 任务宝箱

    /// <summary>
    /// Returns whether the stored "LoginTime" equals today's date and overwrites it with today
    /// either way. The first call on a new day therefore sees false and every later call that day
    /// sees true. GetAccountData and UpdateTaskOverNumber both depend on this.
    /// </summary>
    public static bool GetLoginTime()
    {
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        // Unpadded year/month/day; CanSingin builds the same format, so the two compare equal when
        // written on the same day.
        string curDate = year + "/" + month + "/" + day;
        Debug.Log("登录时间：" + curDate);
        string data = PlayerPrefs.GetString("LoginTime", "");
        PlayerPrefs.SetString("LoginTime", curDate);
        return curDate == data;
    }

    #endregion

    #region  三种皮肤界面部分

    /// <summary>
    /// Selects skin changeValue for the current car as playerCurCarIndex × 5 + changeValue. Car 2
    /// with value 3 gives 13. The result is saved under "curCarSkinID".
    /// </summary>
    public static int ChangeCurCarMaterialIndex(int changeValue = 0)
    {
        curCarMaterialIndex = playerCurCarIndex * 5 + changeValue;
        PlayerPrefs.SetInt("curCarSkinID", curCarMaterialIndex);
        return curCarMaterialIndex;
    }

    #endregion

    #region 当前击杀怪物部分
    /// <summary>
    /// Parses "UnlockKillIndex". A missing key defaults to "2", so kill index 2 is unlocked from
    /// the start. Pieces that are not integers, such as the empty piece after a trailing
    /// underscore, are skipped, so "2_5_" gives [2,5]. A string that does not parse at all gives an
    /// empty list.
    /// </summary>
    public static List<int> GetUnlockKillIndex()
    {
        List<int> list = new List<int>();
        string data = PlayerPrefs.GetString("UnlockKillIndex", "2");
        if (data.Contains("_"))
        {
            string[] strArry = data.Split('_');
            foreach (var str in strArry)
            {
                //空字符串或空格
                if (int.TryParse(str, out int num))
                {
                    list.Add(num);
                }
            }
        }
        else
        {
            if (int.TryParse(data, out int num))
            {
                list.Add(num);
            }
        }

        return list;
    }
    /// <summary>
    /// Reads the current list, appends killIndex if it is absent, and writes the list back in
    /// unlock order with no trailing underscore. A stored "2" followed by saving 4 becomes "2_4"; a
    /// single element is written as a plain number.
    /// </summary>
    public static void SaveUnlockKillIndex(int killIndex = 2)
    {
        List<int> list = GetUnlockKillIndex();
        if (!list.Contains(killIndex))
        {
            list.Add(killIndex);
        }
        if (list.Count > 1)
        {
            string outStr = "";
            for (int i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1)
                {
                    outStr += list[i];
                }
                else
                {
                    outStr += list[i] + "_";
                }
            }
            PlayerPrefs.SetString("UnlockKillIndex", outStr);
        }
        else
        {
            if (list.Count > 0)
            {
                PlayerPrefs.SetString("UnlockKillIndex", list[0].ToString());
            }
        }
    }
    /// <summary>
    /// Picks uniformly among the unlocked indices; with int bounds, Random.Range excludes the
    /// maximum. If the stored string parses to nothing, the list is empty, Range returns 0 and
    /// list[0] throws ArgumentOutOfRangeException.
    /// </summary>
    public static int GetKillIndex()
    {
        List<int> list = GetUnlockKillIndex();
        int index = Random.Range(0, list.Count);
        return list[index];
    }

    #endregion

    #region 当前地图部分

    /// <summary>
    /// Same parsing as GetUnlockKillIndex, but a missing key defaults to "0", so map 0 is unlocked
    /// from the start.
    /// </summary>
    public static List<int> GetUnlockMapIndex()
    {
        List<int> list = new List<int>();
        string data = PlayerPrefs.GetString("UnlockMapIndex", "0");
        if (data.Contains("_"))
        {
            string[] strArry = data.Split('_');
            foreach (var str in strArry)
            {
                //空字符串或空格
                if (int.TryParse(str, out int num))
                {
                    list.Add(num);
                }
            }
        }
        else
        {
            if (int.TryParse(data, out int num))
            {
                list.Add(num);
            }
        }

        return list;
    }

    /// <summary>
    /// Same read, append-if-absent and rejoin steps as SaveUnlockKillIndex, under the
    /// "UnlockMapIndex" key.
    /// </summary>
    public static void SaveUnlockMapIndex(int mapIndex = 0)
    {
        List<int> list = GetUnlockMapIndex();
        if (!list.Contains(mapIndex))
        {
            list.Add(mapIndex);
        }
        if (list.Count > 1)
        {
            string outStr = "";
            for (int i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1)
                {
                    outStr += list[i];
                }
                else
                {
                    outStr += list[i] + "_";
                }
            }
            PlayerPrefs.SetString("UnlockMapIndex", outStr);
        }
        else
        {
            if (list.Count > 0)
            {
                PlayerPrefs.SetString("UnlockMapIndex", list[0].ToString());
            }
        }
    }

    public static string GetCurrentMapName(int index = 0)
    {

        // Indices at or beyond the length of allMapNames fall back to the first map name.
        if (index < GameConst.allMapNames.Length)
        {
            return GameConst.allMapNames[index];
        }
        return GameConst.allMapNames[0];
    }

    #endregion

    #region 更新任务栏完成数

    //通过种种操作更新
    public static void UpdateTaskOverNumber(int changeValue = 0)
    {
        int taskOver = 0;
        // The saved total is kept only if GetLoginTime reports the same date. GetAccountData
        // already stored today at startup, so this keeps the total within a session, but the first
        // call after midnight restarts it from changeValue.
        if (GetLoginTime())
        {
            taskOver = PlayerPrefs.GetInt("taskOverNumber", 0);
        }
        taskOver += changeValue;
        PlayerPrefs.SetInt("taskOverNumber", taskOver);
        Singleton<DelegateMgr>.Instance.updateTaskFillAmount?.Invoke();
    }

    #endregion


    #region 签到部分

    /// <summary>
    /// Returns true exactly when "singinTime" holds today's date in the same unpadded y/m/d format.
    /// This method only reads the key and never writes it.
    /// </summary>
    public static bool CanSingin()
    {
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        string curDate = year + "/" + month + "/" + day;
        string data = PlayerPrefs.GetString("singinTime", "");
        return curDate == data;
    }

    public static void DeleteSigninAllSaveData()
    {
        int index = PlayerPrefs.GetInt("7", 0);
        // Deletes "7" and "singinData" only when key "7" holds 1 and "singinTime" is not today's
        // date.
        if (!CanSingin() && index == 1)
        {
            PlayerPrefs.DeleteKey("7");
            PlayerPrefs.DeleteKey("singinData");
        }
    }

    #endregion

    #region 获取当前平台
    /// <summary>
    /// -1 未知平台
    /// 0 windows编辑器
    /// 1 Android
    /// 2 IPhone
    /// 3 IOS
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentPlatform()
    {
        // Codes are WindowsEditor 0, Android 1, IPhonePlayer 2 and tvOS 3; any other platform
        // gives -1.
        int curIndex = -1;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            curIndex = 0;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            curIndex = 1;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            curIndex = 2;
        }
        else if (Application.platform == RuntimePlatform.tvOS)
        {
            curIndex = 3;
        }
        return curIndex;
    }

    public static string GetCurrentPlatformTest()
    {
        // Turns the code from GetCurrentPlatform into a label; code 3, which comes from
        // RuntimePlatform.tvOS, is labelled "IOS".
        int curIndex = GetCurrentPlatform();
        string curStr;
        if (curIndex == 0)
        {
            curStr = "Windows编辑器";
        }
        else if (curIndex == 1)
        {
            curStr = "Android";
        }
        else if (curIndex == 2)
        {
            curStr = "IPhone";
        }
        else if (curIndex == 3)
        {
            curStr = "IOS";
        }
        else
        {
            curStr = "未知";
        }
        return curStr;
    }

    #endregion
}
