/*
 * When another car enters this trigger, the parent car is set to that car's height, and the other
 * car moves 10 units along x and z, for example from (0, 1, 0) to (10, 1, 10). The name check
 * skips the parent car itself.
 */
using UnityEngine;


public class RaycastHitCarDown : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag(GameConst.CarTag) && other.transform.name != transform.parent.name)
        {
            Vector3 thisPos = transform.parent.position;
            Vector3 otherPos = other.transform.position;
            thisPos.y = otherPos.y;
            otherPos.z += 10;
            otherPos.x += 10;
            other.transform.position = otherPos;
            transform.parent.position = thisPos;
        }
    }
}
