/*
 * Moves a platform in one of two modes. Without a bridge reference, once GameData reports the game
 * started, it starts endless linear yoyo tweens to targetPos on each flagged local axis, taking 3
 * seconds each way. With a bridge, it copies the bridge's local x and z every frame while keeping
 * its own y.
 */
using UnityEngine;
using FrameWork;
using DG.Tweening;

public class Map2_BridgeAnim : MonoBehaviour
{
    public bool dirX;
    public bool dirY;
    public bool dirZ;

    public float targetPos;

    public GameObject bridge;

    private float targetPoxX;
    private float targetPoxY;
    private float targetPoxZ;

    private bool startPlay;

    private float posY;

    private void OnEnable()
    {
        startPlay = false;
    }

    private void Update()
    {
        // startPlay makes the tweens start only once per enable, since OnEnable clears it.
        if(bridge == null && !startPlay && Singleton<GameData>.Instance.IsStart)
        {
            startPlay = true;
            if (dirX)
            {
                transform.DOLocalMoveX(targetPos, 3).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);

            }
            if (dirY)
            {
                transform.DOLocalMoveY(targetPos, 3).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

            }
            if (dirZ)
            {
                transform.DOLocalMoveZ(targetPos, 3).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
        }

        if(bridge != null)
        {
            Vector3 initPos = bridge.transform.localPosition;
            // Example: a bridge at local (4, 0, 2) with this object at y 1 gives (4, 1, 2).
            initPos.y = transform.localPosition.y;
            transform.localPosition = initPos;
        }
    }
}
