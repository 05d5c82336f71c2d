/*
 * Moves the object linearly toward targetPos once per second in an endless loop, pausing the tween
 * while the object is disabled and resuming it when it is enabled again.
 */
using UnityEngine;
using DG.Tweening;


public class DownTipEffAnimManager : MonoBehaviour
{
    public Vector2 initPos;
    public Vector2 targetPos;

    Tweener tweener;
    // Start is called before the first frame update
    void Start()
    {
        // Start runs after the first OnEnable, so the tween is created here and OnEnable only
        // resumes it on later enables.
        if (tweener == null)
        {
            tweener = transform.DOLocalMove(targetPos, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }
    }

    private void OnEnable()
    {
        if (tweener != null)
        {
            tweener.Play();
        }
    }

    private void OnDisable()
    {
        if (tweener != null)
        {
            tweener.Pause();
        }
        transform.position = initPos;
    }

}
