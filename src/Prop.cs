/*
 * Floating skill pickup that joins GameData's prop list when enabled and bobs 3 units up and down
 * on a looping one-second DOTween yoyo. A car hitting it spawns its effect. The local player's
 * car, or an Enemy not already holding a prop skill, takes a skill index from the third
 * underscore-separated part of the object's name and shows that skill. The parent RefreshProp is
 * then told which prop was taken, and the prop leaves the list and is destroyed. It also has an
 * Obstacle-style shake, an index-to-SKILLTYPE map and a way to pause the bobbing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using DG.Tweening;
using AI;

public class Prop : Entity
{
    public GameObject effect;

    private float shakeAmount = 0.05f, shakeTime = 0.5f;

    private bool isShake;

    private Vector3 firstPos;

    private Collider collider;

    private Tweener propTweener;

    private float posYTemp;

    private void OnEnable()
    {
        collider = GetComponent<Collider>();
        collider.isTrigger = false;
        collider.enabled = true;

        Singleton<GameData>.Instance.PropList.Add(this);

        // posYTemp is the bob's base height, recorded on every enable; the tween is created only
        // the first time and simply resumed later if it is paused.
        posYTemp = transform.position.y;
        if(propTweener == null)
        {
            propTweener = transform.DOMoveY(posYTemp + 3, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            if (propTweener.IsPlaying() == false)
            {
                propTweener.Play();
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        firstPos = transform.localPosition;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
        {
            GetComponent<Collider>().isTrigger = true;
            Vector3 pos = transform.position;

            GameObject go = MonoSingleton<PoolMgr>.Instance.GetGameObject(effect, Vector3.zero);
            go.name = effect.name;
            go.transform.localPosition = pos;
            // killIsProp lets the local player hold one prop skill until CreatMyKillEffect clears
            // it. Example: a name like a_b_3 sets curKillIndex to 3, while a non-numeric third
            // part keeps the previous index.
            if (!AccountData.killIsProp)
            {
                Player actor = other.transform.GetComponent<Player>();
                if (int.TryParse(transform.name.Split('_')[2], out int killIndex))
                {
                    actor.curKillIndex = killIndex;
                }
                Singleton<DelegateMgr>.Instance.showBuffIcon?.Invoke(actor.curKillIndex, other.gameObject);
                AccountData.killIsProp = true;
                actor.ShowSkillMode(actor.curKillIndex);
                actor.ShowSkillIcon(actor.curKillIndex);
            }

            RefreshProp propRefresh = transform.parent.GetComponent<RefreshProp>();
            if (propRefresh != null)
            {
                propRefresh.RefreshPropState(transform.name);
            }

            if (Singleton<GameData>.Instance.PropList.Contains(this))
            {
                Singleton<GameData>.Instance.PropList.Remove(this);
            }
            Destroy(gameObject);
        }
        else if (other.gameObject.CompareTag(GameConst.CarTag))
        {
            GetComponent<Collider>().isTrigger = true;
            Vector3 pos = transform.position;
            // AI pickups instantiate the effect instead of taking it from the pool.
            GameObject effectObj = GameObject.Instantiate(effect);
            effectObj.transform.localPosition = pos;

            Enemy aiActor = other.transform.GetComponent<Enemy>();
            if (aiActor != null)
            {
                // Each Enemy has its own killIsProp flag, so AI cars hold skills independently of
                // the player; ReleaseSkillConditionAI gets the new index.
                if (!aiActor.killIsProp)
                {
                        if (int.TryParse(transform.name.Split('_')[2], out int killIndex))
                    {
                        aiActor.curKillIndex = killIndex;
                    }
                    aiActor.ShowSkillMode(aiActor.curKillIndex);
                    aiActor.killIsProp = true;
                    aiActor.ReleaseSkillConditionAI(aiActor.curKillIndex);
                }
            }

            RefreshProp propRefresh = transform.parent.GetComponent<RefreshProp>();
            if (propRefresh != null)
            {
                propRefresh.RefreshPropState(transform.name);
            }

            if (Singleton<GameData>.Instance.PropList.Contains(this))
            {
                Singleton<GameData>.Instance.PropList.Remove(this);
            }
            Destroy(gameObject);
        }

        // Destroy only takes effect at the end of the frame, so the collider is disabled now to
        // stop further contacts in the meantime.
        if (other.transform.CompareTag(GameConst.CarTag))
        {
            collider.enabled = false;
        }
    }

    private IEnumerator wait3s(CarData data, int index)
    {
        // Waits three seconds, then calls MissBuff on the given car data with the index.
        yield return new WaitForSeconds(3f);
        data.MissBuff(index);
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
        // Unlike Obstacle, the reset and shrink act on the parent transform, and when the tween
        // ends this object is deactivated rather than destroyed.
        Transform target = transform.parent;
        firstPos.y = target.localPosition.y;
        target.localPosition = firstPos;

        target.DOScale(Vector3.zero, 0.2f)
            .onComplete = delegate
            {
                gameObject.SetActive(false);
            };
    }

    /// <summary>
    /// Maps a name index to a skill, from 0 for HuDun to 6 for YanWuDan; any other value falls back
    /// to HuDun.
    /// </summary>
    public SKILLTYPE GetSkillType(int killIndex = 0)
    {
        switch (killIndex)
        {
            case 0:
                return SKILLTYPE.HuDun;
            case 1:
                return SKILLTYPE.DiLei;
            case 2:
                return SKILLTYPE.DaoDan;
            case 3:
                return SKILLTYPE.ChongCi;
            case 4:
                return SKILLTYPE.BingDongDan;
            case 5:
                return SKILLTYPE.YouQiTong;
            case 6:
                return SKILLTYPE.YanWuDan;
            default:
                return SKILLTYPE.HuDun;
        }
    }

    public void StopPropTweener()
    {
        // Only a running tween is paused; the prop is first snapped back to the base height
        // recorded in OnEnable, so it rests there.
        if(propTweener != null)
        {
            if (propTweener.IsPlaying())
            {
                Vector3 pos = transform.position;
                pos.y = posYTemp;
                transform.position = pos;
                propTweener.Pause();
            }
        }
    }
}
