using UnityEngine;
/// <summary>
/// 常用函数工具类
/// </summary>
public class Tools : FrameWork.Singleton<Tools>
{

    /// <summary>
    /// 方向向量和y正朝向的夹角
    /// </summary>
    /// <returns>The actor angle.</returns>
    /// <param name="direct">Direct.</param>
    public float GetActorAngle(Vector3 direct)
    {
        // Vector2.Angle gives 0..180, so negative x is mirrored for a 0..360 angle from up; (-1,
        // 0, 0) gives 270.
        float angle = Vector2.Angle(Vector3.up, direct);
        if (direct.x < 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }

    /// <summary>
    /// 两点间的方向和z正朝向的夹角
    /// </summary>
    /// <returns>The actor angle.</returns>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public float GetActorAngle(Vector3 from, Vector3 to)
    {
        // Same idea measured from forward: (1, 0, 0) gives 90 and (-1, 0, 0) gives 270.
        Vector3 direct = to - from;
        float angle = Vector3.Angle(Vector3.forward, direct);
        if (direct.x < 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }

}
