/*
 * Circles the center handle around the origin at radius r, advancing its angle w by speed radians
 * per second from 0.3 on each enable.
 */
using UnityEngine;

public class JoyTip : MonoBehaviour {

    public Transform backGround;
    public Transform center;

    public float r = 97;
    public float speed = 0.5f;
    public float w;
    public float x, y;
    

	void Start ()
    {
        center.transform.localPosition = new Vector3(0, 90, 0);
        w = 0.3f;
    }

    private void OnEnable()
    {
        center.transform.localPosition = new Vector3(0, 90, 0);
        w = 0.3f;
    }
    void Update ()
    {
        w += speed * Time.deltaTime;
        // With r=97 and w=0.3, x≈92.7 and y≈28.7.
        x = Mathf.Cos(w) * r;
        y = Mathf.Sin(w) * r;
        center.transform.GetComponent<RectTransform>().localPosition = new Vector2(x, y);
    }

   
}
