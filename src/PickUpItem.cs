/*
 * Collectable block listed in GameData while enabled. Any car touching it gains
 * GameConst.block_quality, flagged as player only for the local player's car. The item then
 * returns to the pool, and OnDisable removes it from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;

public class PickUpItem : Entity
{
    private void OnEnable()
    {
        Singleton<GameData>.Instance.PickUpItemList.Add(this);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.gameObject.CompareTag(GameConst.CarTag))
        {
            bool isPlayer = other.transform.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex;
            other.collider.gameObject.GetComponent<Actor>().ChangeQuality(GameConst.block_quality, isPlayer);
            MonoSingleton<PoolMgr>.Instance.ReuseGameObject(gameObject);
        }
    }

    private void OnDisable()
    {
        Singleton<GameData>.Instance.PickUpItemList.Remove(this);
    }
}
