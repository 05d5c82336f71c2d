/*
 * Spins the object about its Y axis at turnSpeed degrees per second. On disable it restores the
 * rotation captured on enable, so each showing starts from the same pose.
 */
using UnityEngine;

public class SkinModeRote : MonoBehaviour
{
    //模型自转
    public float turnSpeed = 100;
    public int rotateDir = 2;
    private Quaternion quaternionInit;
    private void OnEnable()
    {
        quaternionInit = transform.localRotation;
    }
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, (Time.deltaTime * turnSpeed), 0));
    }
    private void OnDisable()
    {
        transform.localRotation = quaternionInit;
    }
}
