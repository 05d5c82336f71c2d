/*
 * Base Behavior Designer action that caches the Enemy on its object at awake so subclasses can
 * check its hit time.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class BaseAction : Action {

    protected Enemy entity;

    public override void OnAwake()
    {
        base.OnAwake ();
        entity = GetComponent<Enemy>();
    }

    protected bool IsHitTime()
    {
        return entity.InHitTime;
    }

    protected float deltaCheck = 0.2f;
}
