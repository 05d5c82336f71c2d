/*
 * Forwards Unity's per-frame Update to SceneMgr.
 */
using UnityEngine;

using FrameWork;
public class StartUp : MonoBehaviour
{

    void Awake()
    {
    }

    void Update()
    {
        SceneMgr.Instance.Update();
    }
}
