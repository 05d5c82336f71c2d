/*
 * Closes the parent object through UIMgr as soon as a pointer presses this object.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClosePanel : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Singleton<UIMgr>.Instance.CloseUI(transform.parent.gameObject);
    }
}
