using UnityEngine;

public class DestoryEffect : MonoBehaviour
{
    public float time;
    // Start is called before the first frame update
    void Start()
    {
        // Removes the whole object time seconds after its first frame.
        Destroy(this.gameObject, time);
    }
}
