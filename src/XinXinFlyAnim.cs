/*
 * On enable, moves the object to targetPoint's local Y over one second with an ease-in. At the
 * same time it shrinks the object from three times to normal scale and spins it one full turn
 * starting from rotateZ. On disable it returns the object to the fromPoint position recorded on
 * enable.
 */
using UnityEngine;
using DG.Tweening;

public class XinXinFlyAnim : MonoBehaviour{ //点赞的时候飞到金币上方
    public RectTransform fromPoint;
    public RectTransform targetPoint;
    public float rotateZ;
    private Vector3 initPos;
    private void OnEnable()
    {
        initPos = fromPoint.localPosition;
        transform.localRotation = Quaternion.Euler(0, 0, rotateZ);
        transform.localScale = Vector3.one *3;
        float endValueY = targetPoint.localPosition.y;
        transform.DOLocalMoveY(endValueY, 1).SetEase(Ease.InQuad).onComplete = ()=> {
            transform.localRotation = Quaternion.Euler(0, 0, rotateZ);
        };
        transform.DOScale(Vector3.one, 1);
        // FastBeyond360 makes the 360+rotateZ target turn a full circle instead of taking the
        // shortest path.
        transform.DOLocalRotate(new Vector3(0,0,360 + rotateZ),1, RotateMode.FastBeyond360);
    }

    private void OnDisable()
    {
        transform.localPosition= initPos;
    }
}
