/*
 * Each time it is enabled, returns itself to the pool after time seconds and clears the actor's
 * killIsCreat flag.
 */
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class SkillEffectDestory : MonoBehaviour
{
    public float time = 1f;

    public Actor actor;
    void OnEnable()
    {
        Invoke("HideSelf", time);
    }

    void HideSelf()
    {
        MonoSingleton<PoolMgr>.Instance.ReuseGameObject(gameObject);
        if (actor != null)
        {
            actor.killIsCreat = false;
        }
    }
}
