/*
 * Breakable obstacle that adds itself to GameData's obstacle list in Awake and removes itself in
 * OnDisable. When a car hits it, it becomes a trigger and spawns a pooled break effect at double
 * scale. It also asks MapMgr to create pixels at its position, disables its collider and starts
 * shaking. Update jitters it for half a second; EndShake then shrinks it to zero over 0.2 seconds
 * and destroys it. A hit by the local player also advances task and achievement 3.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using DG.Tweening;

public class Obstacle : Entity
{
    /// <summary>
    /// Jitter radius in local units, and seconds of shaking left; shakeTime only counts down and is
    /// never reset.
    /// </summary>
    private float shakeAmount = 0.05f, shakeTime = 0.5f;

    private bool isShake;

    private Vector3 firstPos;
    [HideInInspector]
    public GameObject effect;
    private Collider collider;

    private Player playerInstance;

    private void Awake()
    {
        collider = GetComponent<Collider>();
        Singleton<GameData>.Instance.ObstacleList.Add(this);
    }

    protected override void Start()
    {
        base.Start();
        firstPos = transform.localPosition;
        effect = Resources.Load<GameObject>("Prefabs/Effect/zhanaiwu");
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag(GameConst.CarTag))
        {
            Collider collider = GetComponent<Collider>();
            if (collider != null)
            {
                collider.isTrigger = true;
            }

            GameObject go = MonoSingleton<PoolMgr>.Instance.GetGameObject(effect, Vector3.zero);
            go.transform.localScale = new Vector3(2f, 2f, 2f);
            Vector3 pos = transform.position;
            go.transform.localPosition = pos;
            Singleton<MapMgr>.Instance.CreatPixel(pos, gameObject);

            this.collider.enabled = false;
            StartShake();

            if (other.transform.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
            {
                // playerInstance is stored only once, and only for the local player's car whose
                // data index is 0.
                if (playerInstance == null)
                {
                    Player player = other.transform.GetComponent<Player>();
                    if (player != null)
                    {
                        if (player.data.index == 0)
                        {
                            playerInstance = player;
                        }
                    }
                }

                AccountData.ChangeTask(3);
                AccountData.ChangeAchieve(3);
            }
        }
    }

    public void StartShake()
    {
        isShake = true;
    }

    public void Update()
    {
        if (!isShake)
        {
            return;
        }

        // Picks a random point within shakeAmount of the start position but keeps the current
        // height, so only x and z jitter.
        Vector3 vec = firstPos + Random.insideUnitSphere * shakeAmount;
        vec.y = transform.localPosition.y;
        transform.localPosition = vec;

        shakeTime -= Time.deltaTime;
        if (shakeTime < 0)
        {
            EndShake();
        }
    }

    public void EndShake()
    {
        isShake = false;
        // The height is taken from the current position, so the reset only moves x and z back.
        firstPos.y = transform.localPosition.y;
        transform.localPosition = firstPos;

        transform.DOScale(Vector3.zero, 0.2f)
            .onComplete = delegate
            {
                Destroy(gameObject);
            };
    }

    private void OnDisable()
    {
        Singleton<GameData>.Instance.ObstacleList.Remove(this);
    }
}
