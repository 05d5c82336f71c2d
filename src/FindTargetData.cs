/*
 * Plain data holder pairing a target object with a distance and an index.
 */
using UnityEngine;

public class FindTargetData
{
    public GameObject target;
    public float distance;
    public int index;
}
