using UnityEngine;

using FrameWork;
public class StartUp : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        SceneMgr.Instance.Update();
    }
}
