/*
 * Common base for map objects, offering an overridable Start that does nothing.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    protected virtual void Start()
    {

    }
}
