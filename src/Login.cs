/*
 * Hides the music controller, immediately requests the switch to the GameMain scene through
 * SceneMgr, then shows the controller again.
 */
using FrameWork;
using UnityEngine;

public class Login : MonoBehaviour
{
    public GameObject musicController;

    private void Start()
    {
        musicController.SetActive(false);
        OnLogoFinished();
    }

    private void OnLogoFinished()
    {
        SceneMgr.Instance.ChangeScene("GameMain", null);
        musicController.SetActive(true);
    }
}
