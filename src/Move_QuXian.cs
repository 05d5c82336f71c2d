/*
 * Flies a launched car along an arc to targetPos and restores its control on landing. Update
 * starts the repeating FlyingMove step once, and shows the child "Cube" once the car is 2 units
 * high. The flight ends when the car is within 1 unit of the target, or when it drops to y 0.3 or
 * below with Cube shown. Landing calls GetToTargetPosition, stops the steps, disables the
 * component, and places a pooled luoDiYanWu effect at ground level under the car's parent.
 * MoveCurve sets targetPosPoint and offsetY and then enables this component.
 */
using UnityEngine;
using FrameWork;

public class Move_QuXian : MonoBehaviour
{
    public GameObject startPosPont;
    public GameObject targetPosPoint;

    public float offsetY = 3;

    public GameObject luoDiYanWu;

    private float timeDis = 0.01f;

    /// <summary>
    /// (-1, -1, -1) marks no target; Update neither moves nor lands the car while it holds.
    /// </summary>
    private Vector3 targetPos = Vector3.one * -1;

    private bool flyIsStart;

    private Rigidbody rig;

    private void OnEnable()
    {
        flyIsStart = false;
        startPosPont = gameObject;
        // The target is read once per enable, so targetPosPoint must be assigned before enabling.
        targetPos = targetPosPoint.transform.position;
    }

    private void Update()
    {
        if(transform.position.y >= 2)
        {
            Transform cube = transform.Find("Cube");
            if(cube != null)
            {
                if (!cube.gameObject.activeSelf)
                {
                    cube.gameObject.SetActive(true);
                }
            }
        }
        
        if (targetPos != Vector3.one * -1)
        {
            Transform cube = transform.Find("Cube");
            // Example: a car at (10, 0.2, 3) with Cube shown lands here even when the target is
            // far away.
            if (Vector3.Distance(transform.position, targetPos) <= 1 || (cube != null && cube.gameObject.activeSelf == true && transform.position.y <= 0.3f))
            {
                GetToTargetPosition();
                CancelInvoke("FlyingMove");
                enabled = false;

                GameObject luodi = MonoSingleton<PoolMgr>.Instance.GetGameObject(luoDiYanWu, Vector3.zero, null);
                luodi.name = luoDiYanWu.name;
                luodi.transform.parent = transform.parent;
                Vector3 pos = transform.position;
                pos.y = 0;
                luodi.transform.position = pos;
            }
            else
            {
                if (!flyIsStart)
                {
                    flyIsStart = true;
                    InvokeRepeating("FlyingMove", 0, timeDis);
                }
            }
        }
    }


    private void OnCollisionEnter(Collision collision)
    {
       
        if (collision.transform.CompareTag(GameConst.CarTag) && enabled)
        {
            // If the car hit is also flying, this car lands at once. Otherwise this car turns
            // kinematic and pushes the other car with a force of 500 along world negative z.
            if (collision.transform.GetComponent<Move_QuXian>().enabled && enabled)
            {
                GetToTargetPosition();
                CancelInvoke("FlyingMove");
                enabled = false;
            }
            else if(enabled)
            {
                if (rig == null)
                {
                    rig = transform.GetComponent<Rigidbody>();
                }
                rig.isKinematic = true;

                collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(-Vector3.forward * 500, collision.transform.position);
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.transform.CompareTag(GameConst.CarTag) && enabled)
        {
            if (rig == null)
            {
                rig = transform.GetComponent<Rigidbody>();
            }
            // Leaving contact with a car undoes the kinematic switch made on impact.
            rig.isKinematic = false;
        }
    }

    private void GetToTargetPosition()
    {
        // Undoes what MoveCurve's launch turned off: it clears the flying flag, re-enables Player,
        // or Enemy with its behavior trees, turns gravity back on and hides Cube. Objects without
        // the car tag are left unchanged.
        if (transform.CompareTag(GameConst.CarTag))
        {
            transform.GetComponent<Actor>().flying = false;
            if (transform.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
            {
                transform.GetComponent<Player>().enabled = true;
            }
            else
            {
                transform.GetComponent<Enemy>().enabled = true;
                BehaviorDesigner.Runtime.BehaviorTree[] trees = transform.GetComponents<BehaviorDesigner.Runtime.BehaviorTree>();
                for (int i = 0; i < trees.Length; i++)
                {
                    trees[i].EnableBehavior();
                    trees[i].Start();
                    trees[i].enabled = true;
                }
            }
            transform.GetComponent<Rigidbody>().useGravity = true;
            Transform cube = transform.Find("Cube");
            if (cube != null)
            {
                cube.gameObject.SetActive(false);
            }
        }
    }

    private void FlyingMove()
    {
        // Uses the same arc as MoveCurve mode 0, but the pivot sits offsetY below the midpoint, so
        // with the default 3 a start and target both at y 0 pivot at y -3. Each call covers 5% of
        // the remaining angle around the pivot.
        Vector3 center = ((startPosPont.transform.position + targetPos) * 0.5F);
        center -= new Vector3(0, offsetY, 0);
        Vector3 startRelCenter = startPosPont.transform.position - center;
        Vector3 endRelCenter = targetPos - center;
        transform.position = Vector3.Slerp(startRelCenter, endRelCenter, 0.05f);
        transform.position += center;
    }
}
