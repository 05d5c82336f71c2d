/*
 * Drives a cooldown image with a timer that runs from 0 to unLockTime, advancing only while the
 * game has started. It exposes readiness and a reset to other code through DelegateMgr,
 * subscribing on enable and unsubscribing on disable. With dir set, the fill drains from 1 to 0;
 * otherwise it fills from 0 to 1, and a pulsing scale tween plays once the fill is full.
 */
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class CalKillCool : MonoBehaviour
{
    public Image coolingImage;
    public float unLockTime = 10f;
    public bool dir = true; // 冷却还是添加
    private float currentTime = 0f;

    private Tweener tweener;

    private void OnEnable()
    {
        currentTime = 0f;
        coolingImage.fillAmount = 1f;
        if (!dir)
        {
            coolingImage.fillAmount = 0;
        }
        Singleton<DelegateMgr>.Instance.getCreatKillEffResult += GetKillResult;
        Singleton<DelegateMgr>.Instance.resetKillCoolTime += ResetCurrentTime;

        transform.localScale = Vector3.one;
        if (tweener == null)
        {
            // The tween is created once and reused: it yoyos between scale 1 and 0.8 every 0.35 s
            // and is paused on each enable.
            tweener = transform.DOScale(Vector3.one * 0.8f, 0.35f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
        }
        tweener.Pause();
    }

    private void Update()
    {
        UpdateCoolingImage();
    }

    private void UpdateCoolingImage()
    {
        // 如果当前时间小于冷却时间，则进行冷却增长
        if (currentTime < unLockTime && Singleton<GameData>.Instance.IsStart)
        {
            currentTime += Time.deltaTime;

            // 根据当前时间和冷却时间计算冷却的比例
            if (!dir)
            {
                coolingImage.fillAmount = currentTime / unLockTime;
                if (coolingImage.fillAmount >= 1)
                {
                    if (!tweener.IsPlaying())
                    {
                        tweener.Play();
                    }
                }
                else
                {
                    if (tweener.IsPlaying())
                    {
                        tweener.Pause();
                        transform.localScale = Vector3.one;
                    }
                }
            }
            else
            {
                coolingImage.fillAmount = 1 - (currentTime / unLockTime);
            }

        }
    }

    bool GetKillResult()
    {
        return currentTime >= unLockTime;
    }

    void ResetCurrentTime()
    {
        currentTime = 0;
    }

    private void OnDisable()
    {
        Singleton<DelegateMgr>.Instance.getCreatKillEffResult -= GetKillResult;
        Singleton<DelegateMgr>.Instance.resetKillCoolTime -= ResetCurrentTime;
    }
}
