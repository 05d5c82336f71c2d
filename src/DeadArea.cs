/*
 * Handles anything that falls into the kill zone. A car other than the local player's passes its
 * mass to its last attacker through Enemy.GiveQuality. The local player's car raises the kill-info
 * event with its last hitter, or null if nothing hit it. Every car also gets a pooled splash
 * effect at the first contact point. Objects tagged Pixel go back to the pool; everything else
 * updates the ranking list first and is then destroyed.
 */
using UnityEngine;
using FrameWork;

public class DeadArea : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        // The local player's car is recognised by its name, built from the account's car name plus
        // the current car index; any other car is handled as an Enemy.
        if (other.gameObject.CompareTag(GameConst.CarTag) && other.gameObject.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
        {
            Enemy actor = other.gameObject.GetComponent<Enemy>();
            actor.GiveQuality(actor.data.LastHit);
        }

        if (other.gameObject.CompareTag(GameConst.CarTag) && other.gameObject.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
        {
            Actor deathActor = other.transform.GetComponent<Actor>();
            Actor killActor;
            if (deathActor.data.LastHit != null)
            {
                killActor = deathActor.data.LastHit.transform.GetComponent<Actor>();
            }
            else
            {
                killActor = null;
            }
            Singleton<DelegateMgr>.Instance.showKillInfo?.Invoke(killActor, deathActor);
        }

        if (other.gameObject.CompareTag(GameConst.CarTag))
        {
            // The splash copies the car's local scale, so larger cars get larger splashes.
            MonoSingleton<PoolMgr>.Instance.GetGameObject(Resources.Load<GameObject>("Prefabs/Effect/shuihua"), other.contacts[0].point)
                .transform.localScale = other.transform.localScale;
        }

        if (other.transform.CompareTag("Pixel"))
        {
            MonoSingleton<PoolMgr>.Instance.ReuseGameObject(other.gameObject);
        }
        else
        {
            // The ranking update must run before Destroy, because it reads the Enemy and Player
            // components from the falling object.
            UpdatePaiMingList(other);
            Destroy(other.gameObject);
        }
    }

    private void UpdatePaiMingList(Collision other)
    {
        if (other.transform.CompareTag("Car"))
        {
            Enemy enemy = other.transform.GetComponent<Enemy>();
            Player player = other.transform.GetComponent<Player>();
            if (enemy != null)
            {
                // Only an index below the rank list length has a row to hide; that row moves to
                // the end of its parent and is deactivated, and the rank text is refreshed for
                // this car in both cases.
                if (enemy.data.index < BattlePanel.getRankListLength)
                {
                    GameObject go = Singleton<DelegateMgr>.Instance.getNeedPlayer?.Invoke(enemy.data.index);
                    if (go != null)
                    {
                        go.transform.SetAsLastSibling();
                        go.SetActive(false);
                    }
                }
                Singleton<DelegateMgr>.Instance.updatePlayPaiMingTxt?.Invoke(enemy.gameObject);
            }

            if (player != null)
            {
                if (player.data.index < BattlePanel.getRankListLength)
                {
                    GameObject go = Singleton<DelegateMgr>.Instance.getNeedPlayer?.Invoke(player.data.index);
                    if (go != null)
                    {
                        go.transform.SetAsLastSibling();
                        go.SetActive(false);
                    }
                }
                Singleton<DelegateMgr>.Instance.updatePlayPaiMingTxt?.Invoke(player.gameObject);
            }
        }
    }
}
