/*
 * Handles objects that hit this wall. A car that is not the local player passes its last hitter to
 * GiveQuality, and the player's car raises the kill notice. "Pixel"-tagged objects go back to the
 * pool, and every other object goes through the ranking update and is then destroyed. The player's
 * car is recognised by name: the player car prefix plus the current car index.
 */
using UnityEngine;
using FrameWork;


public class EmptyWallManager : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag(GameConst.CarTag) && (other.gameObject.name != AccountData.gamePlayerCarName + AccountData.playerCurCarIndex))
        {
            var enemy = other.gameObject.GetComponent<Enemy>();
            enemy.GiveQuality(enemy.data.LastHit);
        }
        if (other.gameObject.CompareTag(GameConst.CarTag) && (other.gameObject.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex))
        {
            var player = other.transform.GetComponent<Actor>();
            Actor enemy;
            if (player.data.LastHit != null)
            {
                enemy = player.data.LastHit.transform.GetComponent<Actor>();
            }
            else
            {
                // With no recorded last hitter, the kill notice gets a null killer.
                enemy = null;
            }

            Singleton<DelegateMgr>.Instance.showKillInfo?.Invoke(enemy, player);
        }
        if (other.transform.CompareTag("Pixel"))
        {
            MonoSingleton<PoolMgr>.Instance.ReuseGameObject(other.gameObject);
            // Returning here skips the ranking update and Destroy, because the pooled object will
            // be reused.
            return;
        }

        UpdatePaiMingList(other);

        Destroy(other.gameObject);
    }

    /// <summary>
    /// For an object tagged "Car", hides its ranking row when its index falls within the rank list
    /// length, moving that row to the end of its parent, and then asks for the rank text to be
    /// refreshed. Enemy and Player are checked separately, so an object that carries both
    /// components is processed twice.
    /// </summary>
    private void UpdatePaiMingList(Collision other)
    {
        if (other.transform.CompareTag("Car"))
        {
            var enemy = other.transform.GetComponent<Enemy>();
            var player = other.transform.GetComponent<Player>();
            if (enemy != null)
            {
                if (enemy.data.index < BattlePanel.getRankListLength)
                {
                    GameObject hiddenItem = Singleton<DelegateMgr>.Instance.getNeedPlayer?.Invoke(enemy.data.index);
                    if (hiddenItem != null)
                    {
                        hiddenItem.transform.SetAsLastSibling();
                        hiddenItem.SetActive(false);
                    }
                }
                Singleton<DelegateMgr>.Instance.updatePlayPaiMingTxt?.Invoke(enemy.gameObject);
            }
            if (player != null)
            {
                if (player.data.index < BattlePanel.getRankListLength)
                {
                    GameObject hiddenItem = Singleton<DelegateMgr>.Instance.getNeedPlayer?.Invoke(player.data.index);
                    if (hiddenItem != null)
                    {
                        hiddenItem.transform.SetAsLastSibling();
                        hiddenItem.SetActive(false);
                    }
                }
                Singleton<DelegateMgr>.Instance.updatePlayPaiMingTxt?.Invoke(player.gameObject);
            }
        }
    }
}
