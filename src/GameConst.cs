using UnityEngine;
/// <summary>
/// 常量配置
/// </summary>
public class GameConst
{

    /// <summary>
    /// 技能部分
    /// </summary>
    /// 视野距离
    public const float ViewDistance = 100f;
    /// 旋转速度
    public const float RotateSpeed = 1000f;
    /// 撤离判定时间
    public const float FleeTime = 2f;
    /// 撤离速度百分比
    public const float FleeSpeedPercent = 1f;

    public static bool isRelease = false;

    /// <summary>
    /// Four axis and four diagonal directions in the x-z plane. The diagonals are not normalised
    /// and have a length of about 1.414.
    /// </summary>
    public static readonly Vector3[] EightDirections = {
        Vector3.right,
        Vector3.left,
        Vector3.forward,
        Vector3.back,
        Vector3.right + Vector3.forward,
        Vector3.right + Vector3.back,
        Vector3.left + Vector3.forward,
        Vector3.left + Vector3.back
    };

    /// <summary>
    /// 收缩间隔
    /// </summary>
    public static int cycle_contraction_interval = 30;
    /// <summary>
    /// 车辆的最大体积
    /// </summary>
    public static Vector3 car_max_size = new Vector3(2, 2, 2);
    
    /// <summary>
    /// 车辆初始化品质
    /// </summary>
    public static int car_initial_quality = 100;
    /// <summary>
    /// 车辆初始速度
    /// </summary>
    public static float car_initial_speed = 7;
    /// <summary>
    /// 车辆初始撞击
    /// </summary>
    public static float car_initial_impact = 1;
    /// <summary>
    /// 车辆初始抗击
    /// </summary>
    public static float car_initial_resistance = 1;
    /// <summary>
    /// 车辆速度提升幅度
    /// </summary>
    public static float car_speed_up = 0.025f;
    /// <summary>
    /// 车辆撞击提升幅度
    /// </summary>
    public static float car_impact_up = 0.05f;
    /// <summary>
    /// 车辆抗击提升幅度
    /// </summary>
    public static float car_resistance_up = 0.05f;
    /// <summary>
    /// 车辆升级次数限制
    /// </summary>
    public static int car_up_max_times = 15;



    /// <summary>
    /// 方块品质值
    /// </summary>
    public static int block_quality = 10;
    /// <summary>
    /// 解锁时间
    /// </summary>
    public static int unlock_time = 10 * 60;
    /// <summary>
    /// The gold and silver waits are equal at 3600 each, against 600 for unlock_time.
    /// </summary>
    public static int unlock_gold_time = 60 * 60;
    public static int unlock_silver_time = 60 * 60;
    /// <summary>
    /// 最大宝箱数量
    /// </summary>
    public static int box_max_number = 4;
    /// <summary>
    /// 车的Tag
    /// </summary>
    public static string CarTag = "Car";

    /// <summary>
    /// 当前地图持续时间
    /// </summary>
    public static float[] nextUpdateMapTimes = { 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f };
    public static float[] UpdateMapTipTime = { 5f, 5f, 5f, 5f, 5f, 5f, 5f, 5f };

    //各个体积占比
    public static float[] scalePercent = { 100f, 0.1f };

    /// <summary>
    /// 各地图名称
    /// </summary>
    public static string[] allMapNames = { "野外赛车场", "海滨小镇", "万圣节派对", "机械工厂" };
    /// <summary>
    /// Four entries, matching allMapNames index for index.
    /// </summary>
    public static string[] unlockDwMap = { "", "青铜", "白银", "黄金" };

    /// <summary>
    /// 抽奖箱中能获得金币百分比
    /// </summary>
    public static float chouJiangGetGoldPercent = 0.9f;

    /// <summary>
    /// 地雷增加撞击力
    /// </summary>
    public static float diLeiAddForce = 1000;
    /// <summary>
    /// 弹弹增加撞击力
    /// </summary>
    public static float danDanAddForce = 2300;

    public static int BeHitAngle = 10;

    public static int BeHitAngle2 = 90;

    /// <summary>
    /// 基础撞击力大小
    /// </summary>
    public static float BaseHitForce = 10;
    /// <summary>
    /// 最大碰撞力大小
    /// </summary>
    public static float MaxHitForce = 30;
    /// <summary>
    /// 最小碰撞力大小
    /// </summary>
    public static float MinHitForce = 8;

    /// <summary>
    /// 撞击时间，一秒内发生多少撞击
    /// </summary>
    public static float BeHitTime = 0.5f;
    /// <summary>
    /// 玩家被撞一秒内触发的次数
    /// </summary>
    public static float PlayerBeHitTime = 0.5f;
    /// <summary>
    /// 撞击系数，玩家撞击的效果系数
    /// </summary>
    public static float HitCoefficient = 0.3f;
    /// <summary>
    /// 撞击系数,玩家撞击精灵的效果系数
    /// </summary>
    public static float HitEachCoefficient = 0.8f;

    /// <summary>
    /// 第一次技能提升比值
    /// </summary>
    public static float AttackPercent = 50;


    /// <summary>
    /// 第二次技能提升比值
    /// </summary>

    public static float PickUpPercent = 20;
}
