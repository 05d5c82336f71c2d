/*
 * Copies the scene's serialized spawn positions, initial look-at points and upper and lower
 * safe-zone z bounds into the GameData singleton and AccountData when this object wakes.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 出生在后台预留的敌人的初始位置
/// </summary>
public class BornPosition : MonoBehaviour
{

    /// <summary>
    /// 出生后面向的位置
    /// </summary>
    public List<Vector3> initLookAt;
    /// <summary>
    /// 初始位置
    /// </summary>
    [SerializeField]
    private List<Vector3> postion;
    /// <summary>
    /// 在上面的安全区
    /// </summary>
    public float yPosUpZ;
    /// <summary>
    /// 在下面的安全区
    /// </summary>
    public float yPosDownZ;

    
    void Awake()
    {
        FrameWork.Singleton<GameData>.Instance.PosList.Clear();
        FrameWork.Singleton<GameData>.Instance.InitCarLookAt.Clear();

        // Reference assignment: GameData now shares this component's lists instead of copies.
        FrameWork.Singleton<GameData>.Instance.PosList = postion;
        FrameWork.Singleton<GameData>.Instance.InitCarLookAt = initLookAt;
        AccountData.yPosUpZ = yPosUpZ;
        AccountData.yPosDownZ = yPosDownZ;
    }
    

}
