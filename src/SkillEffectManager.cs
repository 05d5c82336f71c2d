/*
 * Drives one spawned skill object whose behaviour depends on curSkillEffIndex. Indexes 2 and 4
 * move forward at moveSpeed until flyTime has passed. Index -1 homes on actor and returns to the
 * pool within 0.5 units, and index 1 is destroyed below y -10. Contacts with Car-tagged objects
 * apply the effect: a push and LastHit for 1 and 2, an impact object plus disabled AI or Player
 * control for 4, a speed cut while inside for 5, and downRotateSpeed for 6. PlaySkillAnim starts
 * the index 3 speed boost on the parent, and HideSelf or OnDisable undoes it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using BehaviorDesigner.Runtime;
using FrameWork;

public class SkillEffectManager : MonoBehaviour
{
    /// <summary>
    /// Read by Update, the collision and trigger handlers, PlaySkillAnim and OnDisable; the values
    /// handled run from -1 to 6.
    /// </summary>
    public int curSkillEffIndex = 0;

    public GameObject explosionEff;

    /// <summary>
    /// When set, Start and OnEnable reparent this object under it. Index 3 boosts the Actor on it.
    /// </summary>
    public Transform parent;
    /// <summary>
    /// Units per second of forward motion for indexes 2, 4 and -1.
    /// </summary>
    public float moveSpeed = 0;
    public float showTime = 0;
    /// <summary>
    /// Seconds after which indexes 2 and 4 destroy themselves; timer counts up to it and is reset
    /// on enable.
    /// </summary>
    public float flyTime = 10f;

    //冰弹
    public GameObject bingDanImpactEff;

    /// <summary>
    /// The owning actor. Hits on a car with the same name are not credited to it, and index -1
    /// homes on it.
    /// </summary>
    public Actor actor;
    public Vector3 dir;
    /// <summary>
    /// Holds the parent boosted by index 3 so that HideSelf can find its Actor.
    /// </summary>
    public Transform cCPar;
    private Rigidbody rig;
    private GameObject targetObj = null;
    private float timer = 0;
    /// <summary>
    /// Y position of the object named Racetrack0; DiLeiAnim drops to it.
    /// </summary>
    private float mapHeight;
    private bool startIs = false;

    /// <summary>
    /// Cars affected by index 5 or 6, kept so OnDisable can restore them. A car that enters twice
    /// is listed twice, and the second restore adds nothing because downSpeed was already zeroed.
    /// </summary>
    private List<Actor> actors = new List<Actor>();

    #region 事件

    void Start()
    {
        rig = transform.GetComponent<Rigidbody>();
        if (parent != null)
        {
            transform.SetParent(parent);
        }
        timer = 0;
        // A scene object named Racetrack0 must exist when this runs.
        mapHeight = GameObject.Find("Racetrack0").transform.position.y;
    }

    void OnEnable()
    {
        // OnEnable repeats Start's setup because Unity runs Start only once, while pooled objects
        // are enabled again on each reuse; the new list also starts each use empty.
        actors = new List<Actor>();
        rig = transform.GetComponent<Rigidbody>();
        if (parent != null)
        {
            transform.SetParent(parent);
        }
        timer = 0;
        mapHeight = GameObject.Find("Racetrack0").transform.position.y;
    }


    void Update()
    {
        // DaoDanAnim and BingDanAnim check the index themselves, so both are called every frame.
        DaoDanAnim();

       
        if (curSkillEffIndex == -1)
        {
            GuangQuanEffectAnim();
        }

        BingDanAnim();

        if (curSkillEffIndex == 1 && transform.position.y <= -10)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        switch (curSkillEffIndex)
        {
            //地雷
            case 0:
                break;
            case 1:
                if (other.transform.CompareTag("Car"))
                {
                    if (explosionEff != null)
                    {
                        GameObject explosionEffClone = PoolMgr.Instance.GetGameObject(explosionEff, other.transform.position, other.transform.parent);
                        explosionEffClone.name = explosionEff.name;
                    }
                    Transform hudun = other.transform.Find("myHuDun");
                    // A car is affected only if it has no myHuDun child or that child is inactive.
                    // The explosion spawns either way.
                    if (hudun == null || (hudun != null && !hudun.gameObject.activeSelf))
                    {
                        // The force is (-1, 0, -1) times diLeiAddForce; for example, 500 gives
                        // (-500, 0, -500) at the car's position.
                        other.rigidbody.AddForceAtPosition((Vector3.left * GameConst.diLeiAddForce) + (Vector3.up * 0 + Vector3.back * GameConst.diLeiAddForce), other.transform.position);
                        if (actor != null && other.transform.name != actor.name)
                        {
                            other.transform.GetComponent<Actor>().data.LastHit = actor.gameObject;
                        }
                    }
                    // Index 1 is destroyed on any Car contact, affected or not.
                    Destroy(gameObject);
                }
                break;
            //导弹
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;

            default:
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        switch (curSkillEffIndex)
        {
            case 2:
                if (other.transform.CompareTag("Car"))
                {
                    Transform hudun = other.transform.Find("myHuDun");
                    // GetComponent<Actor> is used without a check, so every Car-tagged collider
                    // needs an Actor.
                    bool isFlying = other.transform.GetComponent<Actor>().flying;
                    if (hudun == null || (hudun != null && !hudun.gameObject.activeSelf))
                    {
                        // The owner and cars whose flying flag is set are left alone, but the
                        // missile is still destroyed below.
                        if (actor != null && actor.name != other.name && !isFlying)
                        {
                            if (explosionEff != null)
                            {
                                // Parenting to the car first lets localPosition place the
                                // explosion 0.7 above the car's origin. Reparenting keeps that
                                // world position, so the explosion no longer follows the car.
                                GameObject obj = PoolMgr.Instance.GetGameObject(explosionEff, Vector3.zero);
                                obj.transform.SetParent(other.transform);
                                obj.transform.localPosition = new Vector3(0, 0.7f, 0);
                                obj.transform.SetParent(other.transform.parent);
                                obj.name = explosionEff.name;
                            }

                            Rigidbody rig = other.transform.GetComponent<Rigidbody>();
                            if (rig != null)
                            {
                                // The only force applied is danDanAddForce along this object's
                                // forward axis.
                                rig.AddForceAtPosition((Vector3.left * 0) + (Vector3.up * 0) + transform.forward * GameConst.danDanAddForce, other.transform.position);
                            }


                            if (actor != null && actor.name != other.gameObject.name)
                            {
                                other.transform.GetComponent<Actor>().data.LastHit = actor.gameObject;
                            }
                        }
                    }
                    Destroy(gameObject);
                }
                break;
            case 4:
                if (other.transform.CompareTag("Car"))
                {
                    // The player's car is named gamePlayerCarName followed by playerCurCarIndex.
                    // Enemies lose their behaviour trees, while the player branch disables the
                    // Player component.
                    if (other.transform.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
                    {
                        Transform hudun = other.transform.Find("myHuDun");
                        bool isFlying = other.transform.GetComponent<Actor>().flying;
                        if (hudun == null || (hudun != null && !hudun.gameObject.activeSelf))
                        {
                            if (actor != null && actor.name != other.name && !isFlying)
                            {
                                // Any existing impact object of the same name on the car goes back
                                // to the pool first, so a car holds one at a time. The new one
                                // takes the prefab's name so that Find can locate it next time.
                                if (other.transform.Find(bingDanImpactEff.name) != null)
                                {
                                    GameObject clone = other.transform.Find(bingDanImpactEff.name).gameObject;
                                    PoolMgr.Instance.ReuseGameObject(clone);
                                }
                                GameObject obj = PoolMgr.Instance.GetGameObject(bingDanImpactEff, Vector3.zero, other.transform);
                                obj.name = bingDanImpactEff.name;
                                obj.transform.GetComponent<Bingdan_hitManager>().actor = other.transform.GetComponent<Actor>();

                                // The projectile returns itself to the pool instead of being
                                // destroyed.
                                PoolMgr.Instance.ReuseGameObject(gameObject);

                                // Every enabled BehaviorTree on the enemy car is switched off.
                                var childTrees = other.transform.GetComponents<BehaviorTree>();
                                for (int i = 0; i < childTrees.Length; i++)
                                {
                                    if (childTrees[i].enabled)
                                    {
                                        childTrees[i].enabled = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Transform hudun = other.transform.Find("myHuDun");
                        bool isFlying = other.transform.GetComponent<Actor>().flying;
                        if (hudun == null || (hudun != null && !hudun.gameObject.activeSelf))
                        {
                            if (actor != null && actor.name != other.name && !isFlying)
                            {
                                if (other.transform.Find(bingDanImpactEff.name) != null)
                                {
                                    GameObject clone = other.transform.Find(bingDanImpactEff.name).gameObject;
                                    PoolMgr.Instance.ReuseGameObject(clone);
                                }
                                GameObject obj = PoolMgr.Instance.GetGameObject(bingDanImpactEff, Vector3.zero, other.transform);
                                obj.name = bingDanImpactEff.name;
                                obj.transform.GetComponent<Bingdan_hitManager>().actor = other.transform.GetComponent<Actor>();

                                PoolMgr.Instance.ReuseGameObject(gameObject);

                                Player player = other.transform.GetComponent<Player>();
                                if (player != null)
                                {
                                    player.enabled = false;
                                }
                            }
                        }
                    }
                }
                break;


            case 5:
                if (other.transform.CompareTag("Car"))
                {
                    if (other.transform.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
                    {
                        Player player = other.GetComponent<Player>();
                        // Entry cuts speed by 70%: Speed 20 gives downSpeed 14 and leaves Speed 6.
                        player.data.downSpeed = player.data.Speed * 0.7f;
                        player.data.Speed = player.data.Speed - player.data.downSpeed;
                        actors.Add(player);
                    }
                    else
                    {
                        // Non-player cars must carry an Enemy component.
                        Enemy enemy = other.GetComponent<Enemy>();
                        enemy.data.downSpeed = enemy.data.Speed * 0.7f;
                        enemy.data.Speed -= enemy.data.downSpeed;
                        actors.Add(enemy);
                    }
                }
                break;

            case 6:
                if (other.transform.CompareTag("Car") && other.transform.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
                {
                    Enemy enemy = other.GetComponent<Enemy>();
                    // Index 6 affects only non-player cars and holds downRotateSpeed at 700 until
                    // exit or disable sets it back to 0.
                    enemy.data.downRotateSpeed = 700f;
                    actors.Add(enemy);
                }
                break;
            default:
                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        switch (curSkillEffIndex)
        {
            case 5:
                if (other.transform.CompareTag("Car"))
                {
                    if (other.transform.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
                    {
                        Player player = other.GetComponent<Player>();
                        // Adding the stored cut back returns 6 + 14 = 20 if Speed was unchanged in
                        // between, and zeroing downSpeed prevents a second restore.
                        player.data.Speed += player.data.downSpeed;
                        player.data.downSpeed = 0;
                    }
                    else
                    {
                        Enemy enemy = other.GetComponent<Enemy>();
                        enemy.data.Speed += enemy.data.downSpeed;
                        enemy.data.downSpeed = 0;
                    }
                }
                break;
            case 6:
                if (other.transform.CompareTag("Car") && other.transform.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
                {
                    Enemy enemy = other.GetComponent<Enemy>();
                    enemy.data.downRotateSpeed = 0f;
                }
                break;
            default:
                break;
        }
    }
    #endregion

    #region 需要计时器的技能播放间隔

    /// <summary>
    /// Only index 3 does any work here; the other cases are empty.
    /// </summary>
    public void PlaySkillAnim(int index)
    {
        switch (index)
        {
            //最无脑加速战舰
            case 0: break;
            //突突加速战舰
            case 1: break;
            //导弹
            case 2: break;
            //广全盾的保护盾技能
            case 3:
                // Without an explicit parent, the current transform parent is used and kept.
                if (parent == null)
                {
                    parent = transform.parent;
                }
                Actor chongCiActor = parent.GetComponent<Actor>();
                cCPar = parent;
                // The boost adds four times the current speed: Speed 10 gives AddSpeed 40 and
                // Speed 50.
                chongCiActor.data.AddSpeed = chongCiActor.data.Speed * 4;
                chongCiActor.data.Speed += chongCiActor.data.AddSpeed;
                // HideSelf runs after showTime seconds and removes the boost.
                Invoke("HideSelf", showTime);
                break;
            //bingDan
            case 4: break;
            default:
                break;
        }
    }

    void DiLeiAnim()
    {
        // Moves 7 units back along z in 0.3 s, then drops to mapHeight in 0.2 s.
        transform.DOMoveZ(transform.position.z - 7f, 0.3f).onComplete = delegate
        {
            transform.DOMoveY(mapHeight, 0.2f);
        };
    }

    void DaoDanAnim()
    {
        if (curSkillEffIndex == 2)
        {
            // Motion scales with frame time: moveSpeed 20 with a 0.02 s frame moves 0.4 units.
            transform.position += transform.forward * Time.deltaTime * moveSpeed;
            timer += Time.deltaTime;
            if (timer > flyTime)
            {
                Destroy(gameObject);
            }
        }
    }

    void GuangQuanEffectAnim()
    {
        if (actor != null)
        {
            transform.LookAt(actor.transform);
            transform.position += transform.forward * Time.deltaTime * moveSpeed;
            // Within 0.5 units of the actor, the object goes back to the pool.
            if (Vector3.Distance(transform.position, actor.transform.position) <= 0.5f)
            {
                PoolMgr.Instance.ReuseGameObject(gameObject);
            }
        }
    }

    void BingDanAnim()
    {
        if (curSkillEffIndex == 4)
        {
            transform.position += transform.forward * Time.deltaTime * moveSpeed;
            timer += Time.deltaTime;
            if (timer > flyTime)
            {
                Destroy(gameObject);
            }
        }
    }

    void HideSelf()
    {
        if (cCPar != null)
        {
            Actor chongCiActor = cCPar.GetComponent<Actor>();
            // AddSpeed is zeroed after it is subtracted, so deactivating below runs the index 3
            // branch of OnDisable with nothing left to remove.
            chongCiActor.data.Speed -= chongCiActor.data.AddSpeed;
            chongCiActor.data.AddSpeed = 0;
            chongCiActor.killIsCreat = false;
        }
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        startIs = false;
        // Each listed actor is checked for both Enemy and Player and restored through whichever
        // one it has.
        if (curSkillEffIndex == 5)
        {
            for (int i = 0; i < actors.Count; i++)
            {
                if (actors[i] != null)
                {
                    Enemy enemy = actors[i].GetComponent<Enemy>();
                    if (enemy != null)
                    {
                        enemy.data.Speed += enemy.data.downSpeed;
                        enemy.data.downSpeed = 0;
                    }

                    Player player = actors[i].GetComponent<Player>();
                    if (player != null)
                    {
                        player.data.Speed += player.data.downSpeed;
                        player.data.downSpeed = 0;
                    }
                }
            }
        }
        else if (curSkillEffIndex == 6)
        {
            for (int i = 0; i < actors.Count; i++)
            {
                if (actors[i] != null)
                {
                    Enemy enemy = actors[i].GetComponent<Enemy>();
                    if (enemy != null)
                    {
                        enemy.data.downRotateSpeed = 0f;
                    }
                }
            }
        }
        else if (curSkillEffIndex == 3)
        {
            // parent must be set by now, either in the inspector or by PlaySkillAnim.
            Actor chongCiActor = parent.GetComponent<Actor>();
            chongCiActor.data.Speed -= chongCiActor.data.AddSpeed;
            chongCiActor.data.AddSpeed = 0;
        }
    }
    #endregion
}
