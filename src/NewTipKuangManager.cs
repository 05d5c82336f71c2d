/*
 * Toggles a tip object. OpenTip flips its active state, so a second call hides it again, while
 * CloseTip always hides it.
 */
using UnityEngine;


public class NewTipKuangManager : MonoBehaviour
{
    
    public void OpenTip()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void CloseTip()
    {
        gameObject.SetActive(false);
    }
}
