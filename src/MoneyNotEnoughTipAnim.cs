/*
 * Resets scale on enable, then destroys its parent object on the first left mouse press anywhere.
 */
using UnityEngine;


public class MoneyNotEnoughTipAnim : MonoBehaviour
{
    private void OnEnable()
    {
        transform.localScale = Vector3.one;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
