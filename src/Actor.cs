/*
 * Moves, turns and knocks back a car on a race map, and launches its skill effects. Awake
 * registers the car in the shared GameData car list, and OnDestroy takes it out again.
 * UpdateRotate and UpdatePosition are called from outside, and both return early once BeHitEffect
 * has put the car into InHitTime after a knockback. Collisions refresh mapIndex from the racetrack
 * pieces under the car and keep the car that last struck it for a few seconds, which OnDestroy
 * uses to choose a sound. For cars other than the player's, Update watches raycasts and calls
 * CreatKillEffect when the held skill finds a target or ground; for some skills this happens only
 * after ReleaseSkillConditionAI has set canRelease.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 场景角色基类
/// </summary>
public class Actor : Entity
{
    /// <summary>
    /// Created fresh in Awake. It holds the car's steering angles, speed, mass and last-hit state,
    /// and BeHitEffect reads the other car's copy of it.
    /// </summary>
    [HideInInspector] public CarData data;

    /// <summary>
    /// Fetched in Start, so BeHitEffect and UpdatePosition need Start to have run first.
    /// </summary>
    protected Rigidbody rig;
    protected Transform target;

    public List<Material> allCarMaterials = new List<Material>();
    //自身攻击特效
    public GameObject hitEffect;
    //0-4技能效果，5-6技能模式
    public int curKillIndex = 0;
    //当前是否已经创建击杀特效
    public bool killIsCreat = false;
    //0-2技能特效，3技能准备特效，4-6技能释放特效，
    public GameObject[] allKillEffect;
    //所有技能配置
    public GameObject[] skillModeShow;
    //所有技能图标,0，2，4
    public GameObject[] skillShowIcon;
    /// <summary>
    /// Filled in Awake. Its size sets checkHitAngle, and its world bounds feed the edge-point
    /// helpers and CheckInPoint.
    /// </summary>
    [HideInInspector] public BoxCollider boxCollider;
    /// <summary>
    /// Set to true by BeHitEffect. While it is true, UpdateRotate and UpdatePosition do nothing,
    /// and this class never sets it back to false.
    /// </summary>
    [HideInInspector] public bool InHitTime = false;

    //光圈特效管理类
    public GameObject effectGuangQuan;

    #region 边界检测辅助变量
    public int carIndex;

    //技能是否已经使用
    public bool killIsProp = false;

    /// <summary>
    /// Looked up by name in Start. ChangeQuality places its floating tip text on this panel,
    /// converting the position through uiCamera.
    /// </summary>
    private GameObject battlePanel;
    private Camera uiCamera;
    /// <summary>
    /// Passed as the layer mask to the downward raycasts, so those ground checks only see colliders
    /// on these layers.
    /// </summary>
    private int wallLayer;

    //检测碰撞辅助参数
    private float checkEdgeSize = 1f;

    /// <summary>
    /// Ceiling of the angle, in degrees, between the car's forward axis and the line to a corner of
    /// its box collider, taken from size.x and size.z. A box 2 wide and 4 long gives atan(2/4) ≈
    /// 26.6, stored as 27. BeHitEffect treats contacts inside this cone as front contacts.
    /// </summary>
    [HideInInspector] private float checkHitAngle = 0f;
    /// <summary>
    /// Shared buffer that GetCheckEdgePoints and GetEdgePoints both clear and refill, so a call to
    /// either one overwrites the list the other returned.
    /// </summary>
    private List<Vector3> checkPos = new List<Vector3>(8);
    /// <summary>
    /// Reference height set in Start to the spawn y plus 0.1. UpdatePosition stops forward motion
    /// once the car is 0.7 or more below it, and pulls the car back to it once the car is 0.7 or
    /// more above it.
    /// </summary>
    public float posY = 0f;
    #endregion

    #region AI检测辅助变量
    /// <summary>
    /// 当前所有在赛道上的具体过线情况，如果胡车在最后一个赛道，吃了车后还原到第一个赛道上，会导致胡到超出赛道的赛道
    /// </summary>
    public int mapIndex = int.MaxValue;
    [HideInInspector] public Transform racetrack0;
    #endregion
    #region 技能检测
    //当前技能是否已经释放
    public bool canRelease = false;
    //当前人物是否正在使用飞行器
    public bool flying = false;

    /// <summary>
    /// Makes UpdatePosition change the player car's rotation constraints only once per transition:
    /// it becomes false when rotation is frozen on ground and true when the freeze is lifted.
    /// </summary>
    public bool rcastIsHave = true;
    /// <summary>
    /// Handle to the running RemoveCarLastHit coroutine, so a new collision can stop it and restart
    /// the timer.
    /// </summary>
    private Coroutine coroutine;

    //检测角色是否在滑翔翼上的射线一；
    public Transform hitInfoPoint_1;
    //检测角色是否在滑翔翼上的射线点二
    public Transform hitInfoPoint_0;
    //检测角色是否开启了地雷的射线点检测
    public Transform hitInfoPointDL;
    #endregion

    /// <summary>
    /// BeHitEffect only reacts to colliders carrying this tag.
    /// </summary>
    protected string tagName = GameConst.CarTag;
    /// <summary>
    /// An override that skips this base call leaves data null and the car missing from CarList.
    /// </summary>
    protected virtual void Awake()
    {
        data = new CarData();
        Singleton<GameData>.Instance.CarList.Add(this);
        InitData();
    }

    void InitData()
    {
        boxCollider = GetComponent<BoxCollider>();
        wallLayer = MapMgr.Instance.wallLayer;
        checkHitAngle = Mathf.CeilToInt(Vector2.Angle(Vector2.up,Vector2.right * boxCollider.size.x + Vector2.up * boxCollider.size.z));
        rcastIsHave = true;
    }

    protected override void Start()
    {
        base.Start();

        rig = transform.GetComponent<Rigidbody>();
        battlePanel = GameObject.Find("BattlePanel");
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();


        posY = transform.position.y + 0.1f;
        // The points are looked up as direct children of the car. A missing child leaves its field
        // null, and Update then skips that check.
        hitInfoPoint_1 = transform.Find("hitInfoPoint_1");
        hitInfoPoint_0 = transform.Find("hitInfoPoint_0");
        hitInfoPointDL = transform.Find("hitInfoPointDL");
    }

    /// <summary>
    /// All three checks run only for objects tagged as cars whose name differs from the player's
    /// car name (gamePlayerCarName plus playerCurCarIndex). Each check fires CreatKillEffect with
    /// curKillIndex and clears killIsProp, so a held skill fires once.
    /// </summary>
    protected virtual void Update() {
        //处于技能范围内的检测
        if(hitInfoPoint_1 != null) {
            // Skills 2, 3 and 4 need something within 10 units straight ahead of hitInfoPoint_1.
            // This ray has no layer mask, so any collider counts.
            if(curKillIndex == 2 || curKillIndex == 3 || curKillIndex == 4) {
                if(transform.CompareTag(GameConst.CarTag) && transform.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex) {
                    Physics.Raycast(hitInfoPoint_1.position,transform.forward,out RaycastHit hitInfo,10f);

                    if(hitInfo.collider != null) {
                        // Skills 2 and 4 fire as soon as the forward ray hits. Skill 3 also needs
                        // ground on wallLayer within 5 units below a point 7 units ahead.
                        if(curKillIndex == 2 || curKillIndex == 4) {
                             //当前胡车道具
                            if(killIsProp) {
                                CreatKillEffect(curKillIndex);
                                killIsProp = false;
                            }
                        } else {
                            Physics.Raycast(hitInfoPoint_1.position + transform.forward * 7f,Vector3.down,out RaycastHit hInfo,5f,wallLayer);
                             //当前胡车道具
                            if(hInfo.collider != null && killIsProp) {
                                CreatKillEffect(curKillIndex);
                                killIsProp = false;
                            }
                        }
                    }
                }
            }
        }


        // Skills 5 and 6 fire only when three things hold: killIsProp is set, WaitReleaseSkill has
        // set canRelease, and ground on wallLayer lies within 5 units below hitInfoPoint_0. Both
        // flags are then cleared.
        if(hitInfoPoint_0 != null) {
            Physics.Raycast(hitInfoPoint_0.position,Vector3.down,out RaycastHit hitInfo2,5f,wallLayer);
            if(transform.CompareTag(GameConst.CarTag) && transform.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex && (curKillIndex > 4 && curKillIndex < 7)&& killIsProp && canRelease && hitInfo2.collider != null) {
                CreatKillEffect(curKillIndex);
                canRelease = false;
                killIsProp = false;
            }
        }

        // Skill 1 follows the same rule as skills 5 and 6, but casts its ray from hitInfoPointDL.
        if(hitInfoPointDL != null) {
            Physics.Raycast(hitInfoPointDL.position,Vector3.down,out RaycastHit hitInfoDL,5f,wallLayer);
            if(transform.CompareTag(GameConst.CarTag) && transform.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex && curKillIndex == 1 && killIsProp && canRelease && hitInfoDL.collider != null) {
                CreatKillEffect(curKillIndex);
                canRelease = false;
                killIsProp = false;
            }
        }
    }
    /// <summary>
    /// 获取检测点边界点
    /// </summary>
    /// <param name="offset"></param>
    /// <returns></returns>
    public List<Vector3> GetCheckEdgePoints(Vector3 offset = default)
    {
        // Example: world bounds 2 wide in x and 4 long in z, centred at the origin, with
        // checkEdgeSize 1. Then width is 1 and length is 2, giving (2,0,0), (2,0,3), (2,0,-3),
        // (-2,0,0), (-2,0,3), (-2,0,-3), (0,0,3) and (0,0,-3). The bounds are world-aligned and
        // the axes are world right and forward, so the points do not turn with the car.
        checkPos.Clear();

        Bounds bounds = boxCollider.bounds;

        float width = bounds.size.x * 0.5f;
        float length = bounds.size.z * 0.5f;

        Vector3 center = bounds.center + offset;

        // This returns eight points, each padded outward by checkEdgeSize: three on the right
        // side, three on the left side, then the front and back centres. The same list is reused
        // on every call, so callers must copy the result if they keep it.
        Vector3 ver0 = center + (width + checkEdgeSize) * Vector3.right;
        checkPos.Add(ver0);

        ver0 = checkPos[0] + (length + checkEdgeSize) * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = checkPos[0] + (-length - checkEdgeSize) * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = center + (-width - checkEdgeSize) * Vector3.right;
        checkPos.Add(ver0);

        ver0 = checkPos[3] + (length + checkEdgeSize) * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = checkPos[3] + (-length - checkEdgeSize) * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = center + (length + checkEdgeSize) * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = center + (-length - checkEdgeSize) * Vector3.forward;
        checkPos.Add(ver0);

        return checkPos;
    }
    /// <summary>
    /// 获取边界点
    /// </summary>
    /// <param name="offset"></param>
    /// <returns></returns>
    public List<Vector3> GetEdgePoints(Vector3 offset = default)
    {
        // Same layout as GetCheckEdgePoints but with no padding, plus the centre as a ninth point.
        // For the same 2 by 4 box it gives (1,0,0), (1,0,2), (1,0,-2), (-1,0,0), (-1,0,2),
        // (-1,0,-2), (0,0,2), (0,0,-2) and (0,0,0).
        checkPos.Clear();

        Bounds bounds = boxCollider.bounds;

        float width = bounds.size.x * 0.5f;
        float length = bounds.size.z * 0.5f;

        Vector3 center = bounds.center + offset;

        Vector3 ver0 = center + width * Vector3.right;
        checkPos.Add(ver0);

        ver0 = checkPos[0] + length * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = checkPos[0] + -length * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = center + -width * Vector3.right;
        checkPos.Add(ver0);

        ver0 = checkPos[3] + length * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = checkPos[3] + -length * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = center + length * Vector3.forward;
        checkPos.Add(ver0);

        ver0 = center + -length * Vector3.forward;
        checkPos.Add(ver0);

        checkPos.Add(center);

        return checkPos;
    }


    /// <summary>
    /// Moves CurAngleY toward TargetAngleY by at most (rotateSpeed minus data.downRotateSpeed)
    /// degrees per second and applies it as a pure yaw. The branches assume both angles lie in 0 to
    /// 360 and take the shorter way round, wrapping past 360.
    /// </summary>
    public void UpdateRotate(float rotateSpeed = GameConst.RotateSpeed)
    {
        if (InHitTime) return;
        rotateSpeed -= data.downRotateSpeed;

        // Angles that differ by no more than float.Epsilon snap straight to the target.
        if (Mathf.Abs(data.TargetAngleY - data.CurAngleY) > float.Epsilon)
        {
            var addOffset = Time.deltaTime * rotateSpeed;
            if (data.TargetAngleY > data.CurAngleY)
            {
                if (data.TargetAngleY - data.CurAngleY < 180f)
                {
                    data.CurAngleY = Mathf.Min(data.CurAngleY + addOffset, data.TargetAngleY);
                }
                else
                {
                    // The short way is down through 0, so the value is lifted by 360 before
                    // stepping, which lets the clamp work. Example: current 10, target 350, step 5
                    // gives max(365, 350) = 365, which wraps to 5. Later frames reach 360, then
                    // the lower branch steps down and clamps at 350.
                    data.CurAngleY = Mathf.Max(data.CurAngleY + 360f - addOffset, data.TargetAngleY);
                    if (data.CurAngleY > 360f)
                    {
                        data.CurAngleY -= 360;
                    }
                }
            }
            else
            {
                if (data.CurAngleY - data.TargetAngleY > 180f)
                {
                    // The short way is up through 360. Example: current 350, target 10, step 5
                    // gives 355, then 360, then 365 wrapped to 5. The first branch then clamps at
                    // 10.
                    data.CurAngleY = data.CurAngleY + addOffset;
                    if (data.CurAngleY > 360f)
                    {
                        data.CurAngleY -= 360;
                    }
                }
                else
                {
                    data.CurAngleY = Mathf.Max(data.CurAngleY - addOffset, data.TargetAngleY);
                }
            }

        }
        else
        {
            data.CurAngleY = data.TargetAngleY;
        }

        transform.localRotation = Quaternion.Euler(0f, data.CurAngleY, 0f);
    }

    /// <summary>
    /// Moves the car along its forward axis at data.Speed per second, scaled by speedPercent. Its
    /// height comes from the ground found by a 3-unit downward ray that starts half a unit above
    /// the car.
    /// </summary>
    public void UpdatePosition(float speedPercent = 1f)
    {
        if (InHitTime) return;

        Physics.Raycast(transform.localPosition + Vector3.up * 0.5f, Vector3.down, out RaycastHit rayHit, 3f,wallLayer);

        Vector3 move = Vector3.zero;

        // A car that has dropped 0.7 or more below posY gets a zero forward step. Example: posY
        // 0.6 and y -0.2 is a drop of 0.8, so the car stops advancing.
        if (posY >= transform.position.y && posY - transform.position.y >= 0.7f)
        {
            move = transform.forward.normalized * 0.0f * Time.deltaTime * speedPercent;
        }
        else
        {
            move = transform.forward.normalized * data.Speed * Time.deltaTime * speedPercent;
        }

        Vector3 pos = transform.localPosition + move;
        // On ground, the height is set to the hit object's transform y, not to the hit point. The
        // ground object's pivot therefore decides the driving height.
        if (rayHit.collider != null) 
        {
            // Only the player's car changes rigidbody constraints. Its first grounded frame
            // freezes rotation and levels pitch and roll while keeping yaw.
            if (gameObject.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
                {
                    if(rcastIsHave) {
                        rcastIsHave = false;
                        //锁定物体旋转
                        rig.constraints = RigidbodyConstraints.FreezeRotation;


                        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);   //重置x和z
                    }
                }
            pos.y = rayHit.transform.position.y;
        }
        else if (gameObject.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
        {
            // Losing the ground lifts the rotation freeze once for the player's car.
            if(!rcastIsHave) {
                rcastIsHave = true;
                //解除物体旋转限制
                rig.constraints -= RigidbodyConstraints.FreezeRotation;
            }
        }

        // A car 0.7 or more above posY is put back at posY. Example: posY 0.6 and y 1.4 is a
        // difference of 0.8, so y becomes 0.6. Both height tests use the position from before this
        // frame's move.
        if(posY < transform.position.y) {
            if(transform.position.y - posY >= 0.7f) {
                pos.y = posY;
            }
        }

        transform.localPosition = pos;
    }

    /// <summary>
    /// 边界检测
    /// </summary>
    /// <param name="bounds"></param>
    /// <returns></returns>
    public bool CheckInPoint(Bounds bounds)
    {
        // Compares this car's axis-aligned world collider bounds with the given bounds.
        return boxCollider.bounds.Intersects(bounds);
    }

    protected void OnDestroy()
    {
        // With more than one entry the car is removed. With a single entry it is removed only if
        // that entry's data.index is 0. The rank and player-count listeners run afterwards in
        // every case.
        if (Singleton<GameData>.Instance.CarList.Count > 1)
            Singleton<GameData>.Instance.CarList.Remove(this);
        else
        {
            if (Singleton<GameData>.Instance.CarList.Count > 0)
            {
                if (Singleton<GameData>.Instance.CarList[0].data.index == 0)
                {
                    Singleton<GameData>.Instance.CarList.Remove(this);
                }
            }
        }

        // A car with data.index 0 plays fall_water. Any other car plays kill only if the last car
        // to strike it, kept by OnCollisionEnter, is the player's car.
        if(data!=null&&data.index==0)
        {
            SoundMgr.Instance.PlaySoundEffect("fall_water");
        }
        else
        {
            //当前人物死亡
            if(data != null && data.LastHit != null && data.LastHit.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex) {
                SoundMgr.Instance.PlaySoundEffect("kill");
            }
        }
        DelegateMgr.Instance.updateRank?.Invoke();
        DelegateMgr.Instance.updateCurPlayerNumInfo?.Invoke();
    }

    #region 碰撞信息
    /// <summary>
    /// 碰撞
    /// </summary>
    /// <param name="other"></param>
    protected virtual void OnCollisionEnter(Collision other)
    {
        // Every collision refreshes mapIndex first, whatever it hits.
        UpdateMapIndex();
        // A hit from a car records that car in data.LastHit and restarts the 3-second timer. A
        // Kill_DL hit restarts the timer without changing LastHit.
        if (other.transform.CompareTag("Car"))
        {
            data.LastHit = other.gameObject;
            if(coroutine != null) {
                StopCoroutine(coroutine);
            }
            float waitTime = 3f;
            var posY = transform.position.y;
            coroutine = StartCoroutine(RemoveCarLastHit(waitTime,posY)); 
        }
        else if (other.transform.CompareTag("Kill_DL"))
        {
            if(coroutine != null) {
                StopCoroutine(coroutine);
            }
            float waitTime = 3f;
            var posY = transform.position.y;
            coroutine = StartCoroutine(RemoveCarLastHit(waitTime,posY)); 
        }
    }

    /// <summary>
    /// After waitTime, LastHit is cleared only if the absolute heights differ by 1 or less.
    /// Example: 0.5 before and -2 after gives |0.5 - 2| = 1.5, so LastHit is kept and OnDestroy can
    /// still play the kill sound.
    /// </summary>
    private IEnumerator RemoveCarLastHit(float waitTime = 0f,float lastPosY = 0f) {
        yield return new WaitForSeconds(waitTime);
        float posY = transform.position.y;
        if(Mathf.Abs(Mathf.Abs(lastPosY) - Mathf.Abs(posY)) <= 1f) {
            data.LastHit = null;
        }
        StopCoroutine(coroutine);
    }


    /// <summary>
    /// Ending a collision also refreshes mapIndex.
    /// </summary>
    protected virtual void OnCollisionExit(Collision collision)
    {
        UpdateMapIndex();
    }

    protected virtual void OnTriggerEnter(Collider other)
    {

    }

    #endregion

    /// <summary>
    /// 更新MapIndex
    /// </summary>
    void UpdateMapIndex()
    {
        // Asks MapMgr for the colliders at the car's position and keeps the smallest racetrack
        // number among them. Example: hits on Racetrack3 and on a child of Racetrack2 give 2. If
        // nothing is hit, mapIndex keeps its previous value.
        var hits = MapMgr.Instance.GetPointMapInfo(transform.position);

        if (hits.Length > 0)
        {
            mapIndex = int.MaxValue;
            for (int i = 0; i < hits.Length; i++)
            {
                // A hit whose own name and parent name both yield no number counts as 0 and pulls
                // the minimum to 0. The same happens when the text left after removing Racetrack
                // is not a whole number.
                int singleMapIndex = 0;

                GameObject go = hits[i].collider.gameObject;
                string goName = go.name;

                if (goName.Contains("Racetrack"))
                {
                    int.TryParse(goName.Replace("Racetrack", ""), out int tempIndex);
                    singleMapIndex = tempIndex;
                }
                else
                {
                    if (go.transform.parent.name.Contains("Racetrack") && int.TryParse(go.transform.parent.name.Replace("Racetrack", ""), out int tempMapIndex))
                    {
                        singleMapIndex = tempMapIndex;
                    }
                }

                mapIndex = Mathf.Min(mapIndex, singleMapIndex);
            }
        }
    }

    /// <summary>
    /// 被击中特效
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    protected bool BeHitEffect(Collision other)
    {
        // Returns true whenever the other collider carries tagName, because result is set back to
        // true at the end. The front-cone tests only choose which coefficient scales the
        // knockback.
        var result = false;

        if (other.collider.gameObject.CompareTag(tagName))
        {

            result = true;
            // Direction from this car's centre to the first contact point, flattened onto the
            // ground plane.
            Vector3 forward = other.contacts[0].point - transform.position;

            forward.y = 0f;

            #region AI碰撞检测
            var angle = Vector3.Angle(transform.forward, forward);

            var otherActor = other.gameObject.GetComponent<Actor>();

            bool hitEach = true;

            // The contact lies inside this car's front cone. result becomes false, so the force is
            // later scaled by HitCoefficient.
            if (angle < checkHitAngle)
            {
                //不相撞
                result = false;
            }
            else
            {
                Vector3 otherForward = other.contacts[0].point - other.transform.position;
                otherForward.y = 0f;
                var otherAngle = Vector3.Angle(other.transform.forward, otherForward);

                // The contact lies outside this car's cone but inside the other car's. hitEach
                // becomes false, and the force is scaled by HitEachCoefficient.
                if (otherAngle < otherActor.checkHitAngle)
                {
                    //两个角色互相撞击
                    hitEach = false;
                }
                else
                {
                    //不相撞
                    if (angle - checkHitAngle < otherAngle - otherActor.checkHitAngle)
                    {
                        result = false;
                    }
                }
            }

            #endregion

            #region hit车的效果
            //碰撞面向量
            var otherCarData = otherActor.data;
            //力相互作用
            Vector3 centerForce = -forward.normalized;
            // A contact straight above or below the centre flattens to a zero vector, so the other
            // object's forward is used as the push direction instead.
            if (Mathf.Abs(centerForce.x) < float.Epsilon && Mathf.Abs(centerForce.z) < float.Epsilon)
            {
                centerForce = other.transform.forward;
            }
            // The y component is set to the car's height, but vertical velocity is zeroed right
            // after the impulse, so only the horizontal push survives.
            centerForce.y = transform.position.y;

            // The force grows with the other car's Quality, Impact and Speed, and shrinks with
            // this car's Resistance, Quality and Speed. Example: the other car has Quality 2,
            // Impact 1 and Speed 10, and this car has Resistance 1, Quality 1 and Speed 10. That
            // gives 2 times BaseHitForce before coefficients.
            var finalForce = GameConst.BaseHitForce * otherCarData.Quality * otherCarData.Impact * otherCarData.Speed / (data.Resistance * data.Quality * data.Speed);
            if (!result || !hitEach)
            {
                if (!hitEach)
                {
                    finalForce *= GameConst.HitEachCoefficient;
                }
                else
                {
                    finalForce *= GameConst.HitCoefficient;
                }
            }

            // The force is clamped to the range MinHitForce to MaxHitForce. Zeroing the velocity
            // first makes the impulse replace the car's current motion.
            var curHitForce = Mathf.Min(GameConst.MaxHitForce, Mathf.Max(GameConst.MinHitForce, finalForce));

            rig.velocity = Vector3.zero;
            rig.AddForce(centerForce * curHitForce, ForceMode.Impulse);

            var curVelocity = rig.velocity;
            curVelocity.y = 0f;
            rig.velocity = curVelocity;

            InHitTime = true;

            //碰撞特效，如火花，闪电等
            var obj = GameObject.Instantiate(hitEffect, transform);
            // The spark effect is parented to this car, placed at the last contact point, and
            // given the other object's scale.
            obj.transform.position = other.contacts[other.contactCount - 1].point;
            obj.transform.localScale = other.transform.localScale;
            result = true;
        }

    return result;
    }
    #endregion

    #region 质量相关
    /// <summary>
    /// 质量改变
    /// </summary>
    /// <param name="quality"></param>
    /// <param name="isPlayer"></param>
    public void ChangeQuality(float quality, bool isPlayer = false)
    {
        // Quality is the running mass. ChangeQuality is the part not yet turned into growth, and
        // the loop below consumes it.
        data.Quality += quality;
        data.ChangeQuality += quality;

        // Runs only for the player, and only when the car's screen point lands inside the battle
        // panel. A Tips text showing +quality rises 80 units, fades and grows from half to full
        // size over one second, then destroys itself.
        if (isPlayer && RectTransformUtility.ScreenPointToLocalPointInRectangle(battlePanel.transform as RectTransform, Camera.main.WorldToScreenPoint(transform.localPosition), uiCamera, out var localPos))
        {
            var obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UIPrefabs/" + "Tips"), battlePanel.transform);
            obj.transform.localPosition = localPos;

            obj.transform.DOLocalMoveY(localPos.y + 80, 1f);
            obj.GetComponent<Text>().DOFade(0, 1f);
            obj.GetComponent<Text>().text = "+" + quality;
            obj.transform.localScale = Vector3.one / 2f;
            obj.transform.DOScale(Vector3.one, 1f).onComplete = () =>
            {
                GameObject.Destroy(obj);
            };
        }

        // Each full step of scalePercent[0] gained mass grows the car by scalePercent[1] on every
        // axis, until it reaches car_max_size.x. The loop carries any remainder to the next gain;
        // once at maximum size the extra mass keeps building up.
        while (data.ChangeQuality >= GameConst.scalePercent[0] && transform.localScale.x < GameConst.car_max_size.x)
        {
            // Example: with scalePercent[0] at 10, an accumulator of 23 gives two growth steps and
            // leaves 3. For the player, each step also widens the main camera's field of view by
            // 0.9.
            data.ChangeQuality -= GameConst.scalePercent[0];
            transform.localScale = new Vector3(transform.localScale.x + GameConst.scalePercent[1], transform.localScale.y + GameConst.scalePercent[1], transform.localScale.z + GameConst.scalePercent[1]);

            if (isPlayer)
            {
                Camera.main.fieldOfView += 0.9f;
            }
        }

        // The rank listeners run after every call, even without growth. A negative quality lowers
        // Quality and the accumulator but never shrinks the car.
        DelegateMgr.Instance.updateRank?.Invoke();
    }
    #endregion

    #region 创建技能特效
    //0-5创建特效，6，7创建准备特效和释放效果特效
    public void CreatKillEffect(int effIndex = 0, Vector3 otherEnemyPos = default(Vector3))
    {
        // Cases 1 to 6 do something only for car-tagged objects, and indices outside 0 to 6 do
        // nothing. The effects for 1, 2, 4, 5 and 6 are moved under the car's parent, so they stay
        // in the world rather than following the car. Their SkillEffectManager is given this actor
        // and the skill index.
        switch (effIndex) {
            case 0:
                GameObject obj;
                // An active child named myHuDun is returned to the pool before a new effect is
                // taken from it.
                Transform defend = transform.Find("myHuDun");
                if(defend != null  && defend.gameObject.activeSelf) {
                    PoolMgr.Instance.ReuseGameObject(defend.gameObject);
                }
                Vector3 huDunLocalPos=Vector3.right  * 0f + Vector3.up * 0.5f + Vector3.forward *0f;
                 obj = PoolMgr.Instance.GetGameObject(allKillEffect[effIndex],huDunLocalPos , transform);
                 obj.name = allKillEffect[effIndex].name;
                // killIsCreat is set to true for the effects that stay on the car (cases 0 and 3)
                // and to false for the ones released into the world.
                killIsCreat = true;
                obj.SetActive(true);
                obj.transform.GetComponent<SkillEffectDestory>().actor = this;

                HideSkillMode();
             break;
            
            case 1:
                if(transform.CompareTag(GameConst.CarTag)) {
                     obj = PoolMgr.Instance.GetGameObject(allKillEffect[effIndex],transform.Find("dLeiCreatPoint").localPosition , transform);
                     obj.name = allKillEffect[effIndex].name;
                    obj.transform.position = transform.Find("dLeiCreatPoint").position;
                    obj.transform.parent = transform.parent;
                    obj.transform.forward = transform.forward;
                    // This effect starts at zero scale and grows to 3 over one second.
                    obj.transform.localScale = Vector3.zero;
                    obj.transform.DOScale(Vector3.one * 3f, 1f);
                    SkillEffectManager skillEffect = obj.transform.GetComponent<SkillEffectManager>();
                    skillEffect.parent = transform.parent;
                    skillEffect.actor = this;
                    skillEffect.curSkillEffIndex = effIndex;
                    killIsCreat = false;

                    HideSkillMode();
                    HideSkillIcon();
                }
             break;
            case 2:
                if(transform.CompareTag(GameConst.CarTag)) {
                    // Spawned 3 units ahead of and 0.7 above the car's origin in its local space,
                    // then set to triple scale.
                    Vector3 daoDanLocalPos=Vector3.right  * 0f + Vector3.up * 0.7f + Vector3.forward *3f;
                     obj = PoolMgr.Instance.GetGameObject(allKillEffect[effIndex],daoDanLocalPos , transform);
                     obj.name = allKillEffect[effIndex].name;
                    obj.transform.parent = transform.parent;
                    obj.transform.forward = transform.forward;
                    obj.transform.localScale = Vector3.one * 3f;
                    SkillEffectManager skillEffect = obj.transform.GetComponent<SkillEffectManager>();
                    skillEffect.parent = transform.parent;
                    skillEffect.actor = this;
                    skillEffect.curSkillEffIndex = effIndex;
                    killIsCreat = false;

                    HideSkillMode();
                    HideSkillIcon();
                }
             break;
             case 3:
                if(transform.CompareTag(GameConst.CarTag)) {
                    SkillEffectManager skillEffect1;
                    // A child already named after the prefab is reused: its scale is matched to
                    // the car and it is switched off and on again. Otherwise a new copy is created
                    // at chongciEffPoint. Either way it stays a child of the car and plays
                    // animation 3.
                    Transform chongCiEffect = transform.Find(allKillEffect[effIndex].name);
                    if(chongCiEffect != null) {
                        chongCiEffect.localScale = transform.localScale;
                        skillEffect1 = chongCiEffect.GetComponent<SkillEffectManager>();
                        skillEffect1.parent = transform;
                        chongCiEffect.gameObject.SetActive(false);
                        chongCiEffect.gameObject.SetActive(true);
                    } else {
                        obj = GameObject.Instantiate(allKillEffect[effIndex],transform);
                        obj.transform.localScale = Vector3.one;
                        obj.name = allKillEffect[effIndex].name;
                        obj.transform.localPosition = transform.Find("chongciEffPoint").localPosition;
                        skillEffect1 = obj.transform.GetComponent<SkillEffectManager>();
                        skillEffect1.curSkillEffIndex = effIndex;
                        skillEffect1.parent = transform;
                    }
                    skillEffect1.actor = this;
                    killIsCreat = true;

                    switch (effIndex)
                    {
                        case 3:
                            skillEffect1.PlaySkillAnim(3);
                            break;
                    }


                    HideSkillMode();
                    HideSkillIcon();
                }
             break;
             case 4:
                if(transform.CompareTag(GameConst.CarTag)) {
                    obj = PoolMgr.Instance.GetGameObject(allKillEffect[effIndex],transform.Find("BingDanCreatPoint").localPosition , transform);
                    obj.name = allKillEffect[effIndex].name;
                    obj.transform.position = transform.Find("BingDanCreatPoint").position;
                    obj.transform.parent = transform.parent;
                    obj.transform.forward = transform.forward;
                    obj.transform.localScale = Vector3.one;
                    SkillEffectManager skillEffect = obj.transform.GetComponent<SkillEffectManager>();
                    skillEffect.parent = transform.parent;
                    skillEffect.actor = this;
                    skillEffect.curSkillEffIndex = effIndex;
                    killIsCreat = false;

                    HideSkillMode();
                    HideSkillIcon();
                }
             break;
             case 5:
                if(transform.CompareTag(GameConst.CarTag)) {
                     obj = PoolMgr.Instance.GetGameObject(allKillEffect[effIndex],transform.Find("ZhaoZeCreatPoint").localPosition , transform);
                     obj.name = allKillEffect[effIndex].name;
                    obj.transform.position = transform.Find("ZhaoZeCreatPoint").position;
                    obj.transform.parent = transform.parent;
                    obj.transform.localScale = Vector3.one;
                    // Case 5's effect starts hidden at zero scale. CreatSkillEffectAnim shows it
                    // and scales it up after 0.3 seconds.
                    obj.transform.localScale = Vector3.zero;
                    obj.SetActive(false);
                    obj.transform.DOScale(Vector3.one, 1f);
                    obj.transform.forward = transform.forward;
                    SkillEffectManager skillEffect = obj.transform.GetComponent<SkillEffectManager>();
                    skillEffect.parent = transform.parent;
                    skillEffect.actor = this;
                    skillEffect.curSkillEffIndex = effIndex;
                    killIsCreat = false;

                    HideSkillMode();
                    HideSkillIcon();



                    // A pooled copy of skillModeShow[5] starts at that object's position, which
                    // can still be read even though HideSkillMode just hid it. Its MoveCurve
                    // carries it toward ZhaoZeCreatPoint. CreatSkillEffectAnim later disables the
                    // curve and returns the copy to the pool.
                    GameObject skillModel = PoolMgr.Instance.GetGameObject(skillModeShow[effIndex],default(Vector3),null);
                    skillModel.transform.parent = transform.parent;
                    skillModel.transform.position = skillModeShow[effIndex].transform.position;
                    MoveCurve skillModelCurve = skillModel.transform.GetComponent<MoveCurve>();
                    skillModelCurve.targetPosPoint = transform.Find("ZhaoZeCreatPoint").gameObject;
                    skillModelCurve.enabled = true;
                    StartCoroutine(CreatSkillEffectAnim(effIndex,obj,skillModel,0.3f));
                }
             break;
             case 6:
                if(transform.CompareTag(GameConst.CarTag)) {
                    obj = PoolMgr.Instance.GetGameObject(allKillEffect[effIndex],transform.Find("ZhaoZeCreatPoint").localPosition , transform);
                    obj.name = allKillEffect[effIndex].name;
                    obj.transform.position = transform.Find("ZhaoZeCreatPoint").position;
                    obj.transform.parent = transform.parent;
                    obj.transform.forward = transform.forward;
                    obj.transform.localScale = Vector3.one;
                    // Case 6 differs from case 5 in revealing its effect at full scale and in
                    // switching its flying model on explicitly.
                    obj.SetActive(false);
                    SkillEffectManager skillEffect = obj.transform.GetComponent<SkillEffectManager>();
                    skillEffect.parent = transform.parent;
                    skillEffect.actor = this;
                    skillEffect.curSkillEffIndex = effIndex;
                    killIsCreat = false;

                    HideSkillMode();
                    HideSkillIcon();


                    GameObject skillModel = PoolMgr.Instance.GetGameObject(skillModeShow[effIndex],default(Vector3),null);
                    skillModel.SetActive(true);
                    skillModel.transform.parent = transform.parent;
                    skillModel.transform.position = skillModeShow[effIndex].transform.position;
                    MoveCurve skillModelCurve = skillModel.transform.GetComponent<MoveCurve>();
                    skillModelCurve.targetPosPoint = transform.Find("ZhaoZeCreatPoint").gameObject;
                    skillModelCurve.enabled = true;
                    StartCoroutine(CreatSkillEffectAnim(effIndex,obj,skillModel,0.3f));
                }
             break;
        }
    }

    //使当前所有技能模型隐藏
    public void HideSkillMode() {
        // Deactivates each entry of skillModeShow that is currently active.
        for(int i = 0;i < skillModeShow.Length;i++) {
            if(skillModeShow[i].activeSelf) {
                skillModeShow[i].SetActive(false);
            }
        }
    }

    //显示某个技能模式
    public void ShowSkillMode(int killIndex) {
        // Leaves only skillModeShow[killIndex] active. For killIndex 3, the last entry is switched
        // back on after the loop turned it off. An index outside the array hides them all.
        for(int i = 0;i < skillModeShow.Length;i++) {
            if(i == killIndex) {
                if(!skillModeShow[i].activeSelf) {
                    skillModeShow[i].SetActive(true);
                }
            } else {
                if(skillModeShow[i].activeSelf) {
                    skillModeShow[i].SetActive(false);
                }
            }
        }

        if(killIndex == 3) {
            if(!skillModeShow[skillModeShow.Length-1].activeSelf) {
                skillModeShow[skillModeShow.Length-1].SetActive(true);
            }
        }
    }

    //显示特定技能
    public void ShowSkillIcon(int killIndex) {
        // Skill 1 shows icon 1, skills 5 and 6 show icon 0, and skills 2 and 4 show icon 2. Any
        // other index leaves the icons unchanged.
        switch (killIndex)
        {
            case 1:
            case 5:
            case 6:
                if(killIndex == 1) {
                    skillShowIcon[0].SetActive(false);
                    skillShowIcon[1].SetActive(true);
                    skillShowIcon[2].SetActive(false);
                } else {
                    skillShowIcon[0].SetActive(true);
                    skillShowIcon[1].SetActive(false);
                    skillShowIcon[2].SetActive(false);
                }
                break;
            case 2:
            case 4:
                skillShowIcon[0].SetActive(false);
                skillShowIcon[1].SetActive(false);
                skillShowIcon[2].SetActive(true);
            break;
        }
    }

    //是已技能图标隐藏
    public void HideSkillIcon() {
        for(int i = 0;i < skillShowIcon.Length;i++) {
            skillShowIcon[i].SetActive(false);
        }
    }
    private IEnumerator CreatSkillEffectAnim(int skillIndex = -1,GameObject effect1 = null,GameObject effect2 = null,float waitTime = 0.3f) {
        // Runs 0.3 seconds after a case 5 or 6 cast. It reveals the effect, stops the model's
        // MoveCurve and returns the model to the pool. Any other skillIndex does nothing after the
        // wait.
        yield return new WaitForSeconds(waitTime);
        switch (skillIndex)
        {
            case 5:
                effect1.SetActive(true);
                effect1.transform.localScale = Vector3.zero;
                effect1.transform.DOScale(Vector3.one, 1f);
                effect2.transform.GetComponent<MoveCurve>().enabled = false;
                PoolMgr.Instance.ReuseGameObject(effect2);

                StopCoroutine(CreatSkillEffectAnim(-1,null,null,0.3f));
                break;
            case 6:
                effect1.SetActive(true);
                effect2.transform.GetComponent<MoveCurve>().enabled = false;
                PoolMgr.Instance.ReuseGameObject(effect2);

                StopCoroutine(CreatSkillEffectAnim(-1,null,null,0.3f));
                break;

            }



    }
    #endregion

    //当前大胡三角钻，电蛟龙准备结束，在等待3s后获取技能，超过3s，技能自动释放给企业使用
    public void ReleaseSkillConditionAI(int killIndex = 0) {
        // Index 0 fires at once and clears killIsProp. Indices 1, 5 and 6 only set canRelease
        // after 3 seconds, and Update then fires them once ground lies below the matching ray
        // point. Other indices do nothing.
        switch (killIndex)
        {
            
            case 0:
            /*大胡三角不会触发into信息，所以，当时没有准备特效，直接释放技能特效*/
                CreatKillEffect();
                killIsProp = false;
                break;
            case 5:
            case 6:
            case 1:
                StartCoroutine(WaitReleaseSkill(3f,killIndex));
                break;
         }
    }

    private IEnumerator WaitReleaseSkill(float waitTime = 0f,int killIndex = 0) {
        yield return new WaitForSeconds(waitTime);
        // A zero wait leaves canRelease unchanged.
        if(waitTime != 0f) {
            canRelease = true;
        }
        StopCoroutine(WaitReleaseSkill(0f,0));
    }
}
