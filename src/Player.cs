/*
 * Local player's car built on Actor. Start creates its CarData, applies the chosen material and
 * shows its name. While the game runs, Update moves the car unless a hit cooldown is active, and
 * for skills 1, 5 and 6 it raycasts down from the kill point to decide whether the kill effect may
 * be created. While enabled, it listens to the giveForce and creatKillEffect events to steer and
 * fire its skill. Hitting a prop spawns a halo effect after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using DG.Tweening;
using AI;
using Random = UnityEngine.Random;

public class Player : Actor
{
    private SupprotView supprotView;
    public float killTime = 7f;
    /// <summary>
    /// Seconds left of the hit cooldown. Any negative value means the car is free to move, and the
    /// starting value of -1 lets it move as soon as the game starts.
    /// </summary>
    private float tickCount = -1;
    private Vector3 propInitPos;
    private int wallLayer;

    protected override void Start()
    {
        base.Start();
        // CarData is built from this GameObject before ChangeQuality and the name view use it.
        data = new CarData(this.gameObject);
        ChangeQuality(0, false);
        supprotView = gameObject.AddComponent<SupprotView>();
        supprotView.nameTxt = data.Name;
        transform.GetComponent<MeshRenderer>().material = allCarMaterials[AccountData.curCarMaterialIndex];
        wallLayer = Singleton<MapMgr>.Instance.wallLayer;
    }

    protected override void Update()
    {
        if (Singleton<GameData>.Instance.IsStart)
        {
            // Example: a hit sets tickCount to PlayerBeHitTime; it drops by deltaTime every frame,
            // and UpdatePosition resumes once it goes below zero.
            if (tickCount < 0)
            {
                InHitTime = false;
                UpdatePosition(1);
            }
        }

        tickCount -= Time.deltaTime;

        if (hitInfoPoint_0 != null)
        {
            if (curKillIndex == 5 || curKillIndex == 6)
            {
                // A 5-unit downward ray on the wall layer. If it misses, there is no ground under
                // the kill point, so killIsCanCreat blocks firing skills 5 and 6; skill 1 runs the
                // same check from hitInfoPointDL.
                Physics.Raycast(hitInfoPoint_0.position, Vector3.down, out RaycastHit hit, 5f, wallLayer);
                if (hit.collider == null)
                {
                    AccountData.killIsCanCreat = false;
                }
                else
                {
                    AccountData.killIsCanCreat = true;
                }
            }
        }
        if (hitInfoPointDL != null)
        {
            if (curKillIndex == 1)
            {
                Physics.Raycast(hitInfoPointDL.position, Vector3.down, out RaycastHit hit, 5f, wallLayer);
                if (hit.collider == null)
                {
                    AccountData.killIsCanCreat = false;
                }
                else
                {
                    AccountData.killIsCanCreat = true;
                }
            }
        }
    }

    protected override void OnCollisionEnter(Collision other)
    {
        base.OnCollisionEnter(other);
        if(BeHitEffect(other))
        {
            tickCount = GameConst.PlayerBeHitTime;
            ///音效
            Singleton<SoundMgr>.Instance.PlaySoundEffect("hit_car");
        }

        if (AccountData.enableVibration)
        {
            // Vibration needs the account setting and a hit on an Obstacle or Car tag; a Prop hit
            // does not vibrate.
            if (other.gameObject.CompareTag("Obstacle") || other.gameObject.CompareTag("Car"))
            {
                Handheld.Vibrate();
            }
        }

        if (other.transform.CompareTag("Prop"))
        {
            propInitPos = other.transform.position;
            StartCoroutine(CreatPropEffect(propInitPos));
        }

        if (other.transform.CompareTag(GameConst.CarTag))
        {
            // Same pinning rule as Enemy: with skill 0 active, touching a car without an active
            // myHuDun child makes this body kinematic until OnCollisionExit.
            if (killIsCreat && curKillIndex == 0)
            {
                Transform huDun = other.transform.Find("myHuDun");
                if (huDun != null)
                {
                    if (!huDun.gameObject.activeSelf)
                    {
                        transform.GetComponent<Rigidbody>().isKinematic = true;
                    }
                }
                else
                {
                    transform.GetComponent<Rigidbody>().isKinematic = true;
                }
            }
        }
    }

    protected override void OnCollisionExit(Collision other)
    {
        if (other.transform.CompareTag(GameConst.CarTag))
        {
            transform.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    private void ChangeRotate(Vector3 vec)
    {
        // Input x maps to world x and input y to world z, so an input of (0, 1) turns the car to
        // face +z.
        Vector3 force = Vector3.right * vec.x + Vector3.forward * vec.y;
        transform.forward = force.normalized;
    }

    private void OnEnable()
    {
        // These subscriptions are undone in OnDisable, so a disabled car neither steers nor fires.
        Singleton<DelegateMgr>.Instance.giveForce += ChangeRotate;
        Singleton<DelegateMgr>.Instance.creatKillEffect += CreatMyKillEffect;
    }

    private void OnDisable()
    {
        Singleton<DelegateMgr>.Instance.giveForce -= ChangeRotate;
        Singleton<DelegateMgr>.Instance.creatKillEffect -= CreatMyKillEffect;
    }

    private void CreatMyKillEffect()
    {
        // Skills 1, 5 and 6 fire only when Update found ground below their kill point; other
        // skills fire unconditionally. Firing logs event_6, hides the kill icon and clears
        // killIsProp, so another prop skill can be picked up.
        if (curKillIndex == 1 || curKillIndex == 5 || curKillIndex == 6)
        {
            if (AccountData.killIsCanCreat)
            {
                Tracking.Instance.setEvent("event_6");
                CreatKillEffect(curKillIndex);
                Singleton<DelegateMgr>.Instance.hideKillIcon?.Invoke();
                AccountData.killIsProp = false;
            }
        }
        else
        {
            Tracking.Instance.setEvent("event_6");
            CreatKillEffect(curKillIndex);
            Singleton<DelegateMgr>.Instance.hideKillIcon?.Invoke();
            AccountData.killIsProp = false;
        }
    }

    private IEnumerator CreatPropEffect(Vector3 pos)
    {
        // The halo appears 0.3 seconds after the hit, one unit above where the prop was; its
        // manager gets index -1 and this car as its actor.
        yield return new WaitForSeconds(0.3f);
        GameObject guangquanObj = MonoSingleton<PoolMgr>.Instance.GetGameObject(effectGuangQuan, Vector3.zero);
        pos.y += 1;
        guangquanObj.transform.position = pos;
        guangquanObj.name = effectGuangQuan.name;
        SkillEffectManager manager = guangquanObj.transform.GetComponent<SkillEffectManager>();
        manager.curSkillEffIndex = -1;
        manager.actor = this;
    }
}
