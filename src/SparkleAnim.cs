/*
 * Blinks the object by toggling its MeshRenderer every timeDistance seconds, starting immediately
 * on enable, until disabled.
 */
using UnityEngine;
using DG.Tweening;

public class SparkleAnim : MonoBehaviour
{
    private MeshRenderer rendererSelf;
    public float timeDistance = 0.3f;
    void OnEnable()
    {
        if (rendererSelf==null)
        {
            rendererSelf=transform.GetComponent<MeshRenderer>();
        }
        InvokeRepeating("PlayAnim",0,timeDistance);
    }
    void PlayAnim()
    {
        if (rendererSelf!=null)
        {
            rendererSelf.enabled = !rendererSelf.enabled;
        }
    }

    private void OnDisable()
    {
        // Cancelling can leave the renderer either shown or hidden, depending on the last toggle.
        CancelInvoke();
    }
}
