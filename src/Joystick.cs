using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The battle screen's joystick: dragging steers the player's car in the drag direction, and
/// letting go releases the skill the car holds.
/// </summary>
public class Joystick : MonoBehaviour
{
    private void Start()
    {
        EventListen listen = EventListen.GetEventListen(gameObject);
        listen.onDrag += OnDrag;
        listen.onUp += OnUp;
    }

    private void OnDrag(GameObject go, PointerEventData eventData)
    {
        Vector2 direction = eventData.position - eventData.pressPosition;
        if (direction.sqrMagnitude > 0)
        {
            Singleton<DelegateMgr>.Instance.giveForce?.Invoke(direction.normalized);
        }
    }

    private void OnUp(GameObject go, PointerEventData eventData)
    {
        if (AccountData.killIsProp)
        {
            Singleton<DelegateMgr>.Instance.creatKillEffect?.Invoke();
        }
    }
}
