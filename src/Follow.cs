/*
 * Drives the race camera. DelegateMgr's cameraFollow event calls StartFollow with the player car,
 * which restores the camera's recorded position and field of view and computes the follow point.
 * When AccountData.loadingIsOver becomes true, Update clears it and tweens the camera to that
 * point. On completion it enables obstacle creation, raises readyGoAnim and lets LateUpdate pin
 * the camera to the car's offset each frame. StartFollow has to run before the flag is raised, or
 * the tween heads to Vector3.zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FrameWork;
/// <summary>
/// 相机跟随脚本
/// </summary>
public class Follow : MonoBehaviour {
    /// <summary>
    /// x轴间距
    /// </summary>
    public float disX;
    /// <summary>
    /// y轴间距
    /// </summary>
    public float disY;
    /// <summary>
    /// z轴间距
    /// </summary>
    public float disZ;
    /// <summary>
    /// 玩家坐标
    /// </summary>
    GameObject player;

    public Vector3 mapStartPos;
    public Vector3 mapEndPos;


    public Vector3[] mapCameraAnimPos;


    //原始相机位置
    private Vector3 originPos;
    private float originFOV;

    private bool cameraAnimIsOver;
    private int curAnimIndex;
    void Start()
    {
        cameraAnimIsOver = false;
        curAnimIndex = 0;
        originPos = transform.position;
        originFOV = transform.GetComponent<Camera>().fieldOfView;
    }
    void OnEnable()
    {

        cameraAnimIsOver = false;
        curAnimIndex = 0;

        originPos = transform.position;

        originFOV = transform.GetComponent<Camera>().fieldOfView;

        Singleton<DelegateMgr>.Instance.cameraFollow += StartFollow;
    }
    void Update()
    {
        if(AccountData.loadingIsOver)
        {
            // Consumes the shared flag so one signal starts the animation only once.
            AccountData.loadingIsOver=false;
            StartCoroutine(MapCameraAnimPlay());
        }
    }

    void OnDisable()
    {
        Singleton<DelegateMgr>.Instance.cameraFollow -= StartFollow;
    }

    //相机开始朝向玩家车
    public void StartFollow(GameObject obj) {
        transform.position = originPos;
        transform.GetComponent<Camera>().fieldOfView = originFOV;
        player = obj;
        // Offset is (disX, disY, -disZ) from the car: with disY=10, disZ=8, disX=0 and the car at
        // the origin, the point is (0, 10, -8).
        animInitPos = player.transform.position - (Vector3.down * disY + Vector3.forward * disZ) + Vector3.right * disX;
    }

   
    #region 根据地图的不同播放相机动画
    Vector3 animInitPos = Vector3.zero;

    #endregion

    #region 游戏过程中摄像机跟随
    private void LateUpdate()
    {
        if (player != null && cameraAnimIsOver)
        {
            Vector3 endPos = player.transform.position - (Vector3.down * disY + Vector3.forward * disZ) + Vector3.right * disX;
            
            if (transform.position != endPos)
                transform.position = endPos;
        }
    }
    #endregion

    #region 地图镜头动画
    IEnumerator MapCameraAnimPlay()
    {
        yield return new WaitForSeconds(0f);

        PlayMapCameraAnimation();
        
    }

    void PlayMapCameraAnimation()
    {
        // Duration keeps the move at 30 units per second: 60 units away takes 2 seconds.
        float needTime = Vector3.Distance(transform.position, animInitPos) / 30;
        transform.DOMove(animInitPos, needTime, false).onComplete = delegate
        {

            AccountData.startCreatObstacle = true;
            Singleton<DelegateMgr>.Instance.readyGoAnim?.Invoke();

            cameraAnimIsOver = true;
            

        };
    }
    #endregion
}
