using UnityEngine;

public class MyRote : MonoBehaviour
{
    public bool angleInit;

    public float turnSpeed = 100f;

    public int rotateDir = 2;

    private Vector3 startRotation;


    private void OnEnable()
    {
        if (!angleInit)
        {
            transform.localRotation = Quaternion.identity;
        }
        startRotation = new Vector3(transform.localRotation.x, transform.localRotation.y, transform.localRotation.z);
    }

    private void Update()
    {
        if(rotateDir == 2)
        {
            // Spins at turnSpeed degrees per second around Z when rotateDir is 2, around Y when 1; any
            // other value leaves it still.
            transform.Rotate(new Vector3(0, 0, -Time.deltaTime * turnSpeed));
        }else if(rotateDir == 1)
        {
            transform.Rotate(new Vector3(0, -Time.deltaTime * turnSpeed, 0));
        }
    }



    private void OnDisable()
    {
        
    }
}
