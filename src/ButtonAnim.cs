/*
 * Gives press feedback by shrinking a target to scaleSet while the pointer is down and setting it
 * back to scale 1 on release. Both happen only when this object has an enabled Button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonAnim : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public bool parentIs;
    public float scaleSet = 0.9f;
    public GameObject startBtn;
    /// <summary>
    /// The target is the parent when parentIs is set; otherwise it is startBtn if assigned, and
    /// this object if not.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        var button = transform.GetComponent<Button>();
        if (button != null && button.enabled == true)
        {
            if (!parentIs)
            {
                if (startBtn == null)
                {
                    transform.localScale = Vector3.one * scaleSet;
                }
                else
                {
                    startBtn.transform.localScale = Vector3.one * scaleSet;
                }
            }
            else
            {
                transform.parent.localScale = Vector3.one * scaleSet;
            }
        }
    }

    /// <summary>
    /// Release restores Vector3.one rather than the scale held before the press, so any other scale
    /// set on the target is lost.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        var button = transform.GetComponent<Button>();
        if (button != null && button.enabled == true)
        {
            if (!parentIs)
            {
                if (startBtn == null)
                {
                    transform.localScale = Vector3.one;
                }
                else
                {
                    startBtn.transform.localScale = Vector3.one;
                }
            }
            else
            {
                transform.parent.localScale = Vector3.one;
            }
        }
    }
}
