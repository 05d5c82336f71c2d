/*
 * Destroys this object after the parent Player's killTime and restarts kill cooldowns through
 * resetKillCoolTime when it starts. When destroyed, it clears the player's killIsCreat flag.
 */
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class KillDestory : MonoBehaviour
{
    public float destoryTime = 3f;
    public Transform parent;
    Player player;
    private void Start()
    {
        parent = transform.parent;
        player = parent.GetComponent<Player>();
        destoryTime = player.killTime;
        Destroy(gameObject, destoryTime);
        Singleton<DelegateMgr>.Instance.resetKillCoolTime?.Invoke();
    }

    private void OnDestroy()
    {
        if (player != null)
        {
            player.killIsCreat = false;
        }
    }

}
