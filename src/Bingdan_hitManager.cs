/*
 * Three seconds after it is enabled, hands control back to its actor and returns itself to the
 * pool. If the actor's name differs from the player's car name, the actor's BehaviorTree
 * components are restarted; otherwise its Player component is enabled again.
 */
using FrameWork;
using UnityEngine;

public class Bingdan_hitManager : MonoBehaviour
{
    public Actor actor;
    private void OnEnable()
    {
        Invoke("RecoverMove", 3f);
    }

    void RecoverMove()
    {
        // With no actor set, nothing is restored and the object is not returned to the pool.
        if (actor != null)
        {
            if (actor.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex) // AI
            {
                var behaviorTrees = actor.GetComponents<BehaviorDesigner.Runtime.BehaviorTree>();
                for (int i = 0; i < behaviorTrees.Length; i++)
                {
                    behaviorTrees[i].EnableBehavior();
                    behaviorTrees[i].Start();
                    behaviorTrees[i].enabled = true;
                }
            }
            else
            {
                actor.transform.GetComponent<Player>().enabled = true;
            }
            MonoSingleton<PoolMgr>.Instance.ReuseGameObject(gameObject);
        }
    }
}
