/*
 * Acts as the singleton store for match-wide state: the lists of cars, obstacles, props and
 * pickups, saved player names, spawn positions, rank, kill count and flicker timing. Static fields
 * hold box timing and indices outside the instance.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

public class GameData : Singleton<GameData>
{
    public static long boxTimeM = 0;
    public static long boxTimeS = 0;
    public static List<int> allBoxIndex = new List<int>();

    public List<Actor> CarList = new List<Actor>(10);
    public List<Obstacle> ObstacleList = new List<Obstacle>(20);
    public List<Prop> PropList = new List<Prop>(10);
    public List<PickUpItem> PickUpItemList = new List<PickUpItem>(30);
    public List<string> SaveAllPlayerName = new List<string>();
    public List<Vector3> PosList = new List<Vector3>();
    public List<Vector3> InitCarLookAt = new List<Vector3>();
    public List<GameObject> saveAllEnemy = new List<GameObject>();

    public int FinalRank = 0;
    public int KillNumber = 0;
    //画面闪烁结束时间
    public float RetainTime = 0f;
    public bool isFlicker = false;
    public bool IsWin { get; set; }

    public bool isTip = false;
    public bool Stronger { set; get; }
    public int PlayerNum { get; set; }

    public bool IsStart { get; set; }

    /// <summary>
    /// Clears only the obstacle, car, pickup, name and enemy lists. PropList, PosList,
    /// InitCarLookAt, Index and the counters keep their values.
    /// </summary>
    public void Clear()
    {
        ObstacleList.Clear();
        CarList.Clear();
        PickUpItemList.Clear();
        SaveAllPlayerName.Clear();
        saveAllEnemy.Clear();
    }
    public int getFreeAwardNum = 0;//免费奖励领取次数
    /// <summary>
    /// This is the counter that CarData's parameterless constructor pre-increments to hand out name
    /// slots.
    /// </summary>
    public int Index = 0;
}
