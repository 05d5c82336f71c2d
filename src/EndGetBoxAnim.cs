/*
 * Plays a box-reward animation each time the object is enabled. The icon grows from zero to 1.2
 * scale over 1 s and settles to 1 over 0.3 s; after a further 0.3 s it shrinks to nothing while
 * flying to boxFlyTargetPoint over 1 s. At the end it refreshes the box counter text, restores the
 * icon position captured in Start and deactivates itself, about 2.6 s after being enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork;


public class EndGetBoxAnim : MonoBehaviour
{
    public Transform boxFlyTargetPoint;
    public GameObject boxIcon;
    public GameObject lightBg;

    private Vector3 boxIconInitPos;
    // Start is called before the first frame update
    void Start()
    {
        boxIconInitPos = boxIcon.transform.localPosition;
    }

    private void OnEnable()
    {
       
        lightBg.SetActive(true);
        boxIcon.transform.localScale = Vector3.zero;

        boxIcon.transform.DOScale(Vector3.one * 1.2f, 1).onComplete = () => {
            boxIcon.transform.DOScale(Vector3.one, 0.3f).onComplete = () => {
                Invoke("HideLightBg", 0.3f);
                boxIcon.transform.DOScale(Vector3.zero, 1.0f).SetDelay(0.3f);
                boxIcon.transform.DOLocalMove(boxFlyTargetPoint.localPosition, 1).SetDelay(0.3f).onComplete = ()=> {
                    Singleton<DelegateMgr>.Instance.updateBoxIndexTxt?.Invoke();
                    boxIcon.transform.localPosition = boxIconInitPos;
                    gameObject.SetActive(false);
                };
            };
        };
    }

    void HideLightBg()
    {
        lightBg.SetActive(false);
    }
}
