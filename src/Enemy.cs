/*
 * AI car built on Actor that sets up its NavMeshAgent from the car data and shows its name with a
 * randomly picked sprite. Skill requests and hits become CommandArgBD commands passed to its data
 * through PushNewCommand. When the car dies, GiveQuality hands this car's Quality to whoever hit
 * it last. It counts a kill and task and achievement 2 when that hitter is the local player, then
 * raises the kill-info event and attaches a kill effect to the killer.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using FrameWork;
using Random = UnityEngine.Random;
using AI;

public class Enemy : Actor
{
    private SupprotView supprotView;

    public NavMeshAgent nav;

    public Sprite[] Sprites;

    protected override void Awake()
    {
        base.Awake();
        nav = GetComponent<NavMeshAgent>();
        nav.speed = data.Speed;
        nav.angularSpeed = GameConst.RotateSpeed;
        // Speed comes from the car data and turn speed from a shared constant, but the agent stays
        // disabled after Awake.
        nav.enabled = false;
    }

    protected override void Start()
    {
        base.Start();
        ChangeQuality(0, false);
        supprotView = gameObject.AddComponent<SupprotView>();
        supprotView.nameTxt = data.Name;
        // Range(int,int) excludes the max, so any sprite in Sprites can be picked.
        supprotView.img = Sprites[Random.Range(0, Sprites.Length)];
    }

    public void GiveQuality(GameObject obj)
    {
        // A null argument means this car was never hit, so no one is credited and no effect is
        // shown.
        if (obj == null)
        {
            return;
        }
        Actor hitActor = obj.GetComponent<Actor>();

        // Only the local player's branch passes true to ChangeQuality and updates KillNumber and
        // task and achievement 2; an AI killer takes the default second argument.
        if (obj.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
        {
            obj.GetComponent<Player>().ChangeQuality(data.Quality, true);
            Singleton<GameData>.Instance.KillNumber++;
            AccountData.ChangeTask(2);
            AccountData.ChangeAchieve(2);
        }
        else
        {
            obj.GetComponent<Enemy>().ChangeQuality(data.Quality);
        }

        Singleton<DelegateMgr>.Instance.showKillInfo?.Invoke(hitActor, this);

        // The effect is parented to the killer, then placed at the killer's local position in
        // world space and given unit scale.
        GameObject killEffect = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Effect/Kill"), hitActor.transform);
        killEffect.transform.position = hitActor.transform.localPosition;
        killEffect.transform.localScale = Vector3.one;
    }

    public void PlaySkill(SKILLTYPE skillType)
    {
        CommandArgBD command = new CommandArgBD();
        command.CommandType = COMMANDTYPE.SKILL;
        command.SkillType = skillType;

        data.PushNewCommand(command);
    }

    public void PlayBeatenSkill(SKILLTYPE skillType)
    {
        CommandArgBD command = new CommandArgBD();
        command.CommandType = COMMANDTYPE.SKILLBENTEN;
        command.SkillType = skillType;

        data.PushNewCommand(command);
    }

    protected override void OnCollisionEnter(Collision other)
    {
        base.OnCollisionEnter(other);
        if(BeHitEffect(other))
        {
            CommandArgBD command = new CommandArgBD();
            command.CommandType = COMMANDTYPE.BEATEN;
            data.PushNewCommand(command);
        }

        if (other.transform.CompareTag(GameConst.CarTag))
        {
            // While kill skill 0 is created and is the current skill, touching a car that has no
            // myHuDun child, or an inactive one, makes this body kinematic until OnCollisionExit
            // releases it.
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
        else if (other.transform.CompareTag("Kill_DL"))
        {
            Destroy(other.gameObject);
            // A Kill_DL object is destroyed on contact and pushes this car with 700 units left and
            // 700 back at its own position.
            rig.AddForceAtPosition(Vector3.left * 700f + Vector3.up * 0f + Vector3.back * 700f, transform.position);
        }
    }

    protected override void OnCollisionExit(Collision other)
    {
        if (other.transform.CompareTag(GameConst.CarTag))
        {
            transform.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
