using UnityEngine;

public class wheelcontrol : MonoBehaviour
{
    private float horizontal;
    private float vertical;
    private MeshRenderer[] wheelMesh;
    private WheelCollider[] wheelCollider;
    private float maxDegree; //设置小车可以偏移的最大角度
    private float maxMotor;//设置小车前进的马力
    private float[] wheelAngle = new float[4];

    private void Start()
    {
        maxDegree = 30;
        maxMotor = 300;
        // Child 4 must hold the wheel meshes and child 5 the wheel colliders, at least four of
        // each and in matching order.
        wheelMesh = transform.GetChild(4).GetComponentsInChildren<MeshRenderer>();//获取小车们的mesh

        wheelCollider = transform.GetChild(5).GetComponentsInChildren<WheelCollider>();//获取小车们的wheelCollider
    }
    void FixedUpdate()
    {
        horizontal = Input.GetAxis("Horizontal");//获取键盘水平输入的值
        vertical = Input.GetAxis("Vertical");//获取键盘垂直输入的数值
        Move();
    }
    void Move()//封装Move方法实现按键输入小车移动的功能
    {
        for (int i = 0; i < 4; i++)
        {
            // Only the first two colliders steer, up to 30 degrees. All four get drive torque;
            // full forward input gives 300.
            if (i < 2)//i是作为遍历四个wheelCollider的变量
            {
                wheelCollider[i].steerAngle = -horizontal * maxDegree;//确定轮胎的偏移角度
            }
            wheelCollider[i].motorTorque = maxMotor * vertical;//确定轮胎作用在刚体上的力矩，从而使小车得以前进
        }
        for (int i = 0; i < 4; i++)
        {
            // rpm / 60 * 360 turns revolutions per minute into degrees per second; for example, 60
            // rpm gives 360. Each step adds its share to the wheel's angle.
            wheelAngle[i] += wheelCollider[i].rpm / 60 * 360 * Time.deltaTime;
            wheelMesh[i].transform.localRotation = Quaternion.Euler(wheelAngle[i], //绕X轴旋转
                                                              -wheelCollider[i].steerAngle,//绕Y轴旋转
                                                              wheelMesh[i].transform.localRotation.z//绕Z轴旋转
                                                             );//让电机的mesh物体旋转 ，设置单位时间（60）内绕旋转轴旋转的度数度数为360度 
        }
    }
}
