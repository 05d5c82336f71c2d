/*
 * Moves objects along an arc in two modes chosen by animType. Mode 0 makes this object glide each
 * frame toward a target position captured once per enable. Mode 1 acts as a launcher trigger. It
 * takes a car out of player, AI and physics control and lifts it, then enables the car's
 * Move_QuXian, which flies it to targetPosPoint and hands control back on landing.
 */
using UnityEngine;
using FrameWork;
using DG.Tweening;

public class MoveCurve : MonoBehaviour
{
    public int animType;
    
    public GameObject startPosPont;
    public GameObject targetPosPoint;
    public float offsetY;

    public Transform initPosY;

    private Vector3 targetPos;

    private bool startGetPos;

    private bool flyingQiaoQiaoB;

    private void OnEnable()
    {
        flyingQiaoQiaoB = false;
        if (animType == 0)
        {
            startGetPos = false;
            startPosPont = gameObject;
        }
    }

    private void Update()
    {
        if(animType == 0)
        {
            FlyToTarget();
        }
    }

    private void FlyToTarget()
    {
        if (startPosPont != null && targetPosPoint != null)
        {
            // The target is read once, so later movement of targetPosPoint is not followed.
            // OnDisable clears the flag so the next enable reads it again.
            if (!startGetPos)
            {
                targetPos = targetPosPoint.transform.position;
                startGetPos = true;
            }

            if (startGetPos)
            {
                // The arc pivots one unit below the midpoint. Since the start is this object
                // itself, each frame Slerp at 0.05 covers 5% of the remaining angle and length, so
                // the object slows as it nears the target.
                Vector3 center = ((startPosPont.transform.position + targetPos) * 0.5f);
                center -= new Vector3(0, 1, 0);
                Vector3 startRelCenter = startPosPont.transform.position - center;
                Vector3 endRelCenter = targetPos - center;
                transform.position = Vector3.Slerp(startRelCenter, endRelCenter, 0.05f);
                transform.position += center;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // flyingQiaoQiaoB lets only one car launch at a time; the lift tween clears it when it
        // ends.
        if (animType == 1 && other.transform.CompareTag(GameConst.CarTag) && Singleton<GameData>.Instance.IsStart && !flyingQiaoQiaoB)
        {
            other.transform.GetComponent<Actor>().flying = true;
            flyingQiaoQiaoB = true;
            other.transform.position = initPosY.position;
            other.transform.LookAt(targetPosPoint.transform);
            // These must be set before Move_QuXian is enabled, because its OnEnable reads the
            // target position.
            other.transform.GetComponent<Move_QuXian>().targetPosPoint = targetPosPoint;
            other.transform.GetComponent<Move_QuXian>().offsetY = offsetY;
            if (other.transform.name == AccountData.gamePlayerCarName + AccountData.playerCurCarIndex)
            {
                other.transform.GetComponent<Player>().enabled = false;
            }
            else
            {
                other.transform.GetComponent<Enemy>().enabled = false;
                BehaviorDesigner.Runtime.BehaviorTree[] trees = other.transform.GetComponents<BehaviorDesigner.Runtime.BehaviorTree>();
                foreach(BehaviorDesigner.Runtime.BehaviorTree tree in trees)
                {
                    tree.enabled = false;
                }
            }
            other.transform.GetComponent<Rigidbody>().isKinematic = true;
            other.transform.GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Animation>().Play();
            // After a 0.5 second rise of 4 units, physics returns and Move_QuXian takes over the
            // flight.
            other.transform.DOMoveY(other.transform.position.y + 4, 0.5f).onComplete = () =>
            {
                flyingQiaoQiaoB = false;
                other.transform.GetComponent<Move_QuXian>().enabled = true;
                other.transform.GetComponent<Rigidbody>().isKinematic = false;
                other.transform.GetComponent<Rigidbody>().useGravity = true;

            };


        }
    }


    private void OnDisable()
    {
        startGetPos = false;
    }

}
