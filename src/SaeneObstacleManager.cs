/*
 * Hides every assigned track obstacle whenever the component is enabled. Once
 * AccountData.startCreatObstacle is true, it shows each one and scales it up from zero to its own
 * scale over one second. Null slots in the array are skipped.
 */
using UnityEngine;
using DG.Tweening;

public class SaeneObstacleManager : MonoBehaviour
{
    public GameObject[] racetrackAllObstacles;//障碍物集合
    bool startIs = false;
    private void OnEnable()
    {
        startIs = false;
        for (int i = 0; i < racetrackAllObstacles.Length; i++)
        {
            if (racetrackAllObstacles[i] != null)
            {
                racetrackAllObstacles[i].SetActive(false);
            }
        }
    }
    void Update()
    {
        if (!startIs&& AccountData.startCreatObstacle)
        {
            startIs = true;
            ObstacleAnim();
        }
    }
    /// <summary>
    /// 让障碍物播放动画
    /// </summary>
    void ObstacleAnim()
    {
        for (int i = 0; i < racetrackAllObstacles.Length; i++)
        {
            if (racetrackAllObstacles[i] != null)
            {
                racetrackAllObstacles[i].SetActive(true);
                // The scale is read before zeroing, so the tween returns to the authored size.
                Vector3 scale = racetrackAllObstacles[i].transform.localScale;
                racetrackAllObstacles[i].transform.localScale = Vector3.zero;
                racetrackAllObstacles[i].transform.DOScale(scale, 1);
            }
        }
    }
}
