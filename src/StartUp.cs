using UnityEngine;

using FrameWork;
public class StartUp : MonoBehaviour
{

    void Awake()
    {
    }
}
