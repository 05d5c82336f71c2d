/*
 * Animates the level-end panel, where each tier spans six levels. On enabling it clears all stars,
 * gems and wings, then either plays a tier-up swap of the tier icon and ribbon or pops the icon
 * and lights stars for progress within the tier. Both branches end by starting SetShowState, which
 * hides the panel and WinAnimBG after a wait and raises endPanelAnim. Gems and wings for the
 * current tier are shown according to the level's position in its cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork;

public class EndPanelAnimation : MonoBehaviour
{
    public GameObject lightBg;
    public Image dW_Icon;
    public GameObject[] allBaoShi;
    public GameObject[] allChiBang;
    public Sprite[] allRibbon;
    public Image xxRibbon;
    public GameObject[] allXingXingFly;
    public GameObject[] allXingXing;
    public Sprite[] allDwImages;
    public GameObject king;

    public GameObject WinAnimBG;

    private float dW_IconTime = 1.0f;
    private float waitTime = 0.5f;
    private float allWaitTime;
    private float updateDwImageTime = 0;
    private float XingXingFlyTime = 0;
    private void OnEnable()
    {
        Init();
        lightBg.transform.Rotate(Vector3.zero);

        ///升级
        if (((AccountData.CurLevel() - 1) % 6) == 5)
        {
            // Reached when CurLevel is a multiple of 6; for level 12, (12 - 1) % 6 = 5.
            int dwLevel = AccountData.FromLevelGetDuanWeiLevel();
            updateDwImageTime = 1;
            XingXingFlyTime = 0;
            // The icon shrinks over 0.2 s, swaps its sprite, grows back over 0.3 s, overshoots
            // over 0.4 s and settles over 0.1 s; the panel then closes 0.2 + 0.5 s later, about
            // 1.7 s after being enabled.
            dW_Icon.transform.DOScale(Vector3.zero, 0.2f).onComplete = ()=> {
                // dwLevel is used as a 1-based index. The new tier sprite and the close timer
                // are reached only inside this range check.
                if ((dwLevel - 1) < allDwImages.Length)
                {
                    dW_Icon.sprite = allDwImages[dwLevel - 1];
                    ShowRibbon(dwLevel - 1);
                    dW_Icon.transform.DOScale(Vector3.one, 0.3f).onComplete =()=> {
                        dW_Icon.transform.DOScale(Vector3.one * 1.2f, 0.4f).onComplete = () =>
                        {
                            dW_Icon.transform.DOScale(Vector3.one, 0.1f).onComplete = () =>
                            {
                                allWaitTime = 0.2f;
                                StartCoroutine(SetShowState());
                            };
                        };
                    };
                }
            };
          
        }
        else if (((AccountData.CurLevel() - 1) % 6) < 5)
        {
            // Levels that are not a multiple of 6 land here; the wait adds up to 0 + 1 + 1 = 2 s,
            // plus waitTime 0.5, so the panel closes 2.5 s after being enabled.
            updateDwImageTime = 0;
            XingXingFlyTime = 1;

            int dwLevel = AccountData.FromLevelGetDuanWeiLevel();
            if ((dwLevel - 1) < allDwImages.Length)
            {
                dW_Icon.sprite = allDwImages[dwLevel - 1];
                ShowRibbon(dwLevel - 1);
            }
            
            if (((AccountData.CurLevel()) % 6) > 1)
            {
                // Stars before the current one are lit at once; at level 4, 4 % 6 = 4 lights stars
                // 0 to 2.
                int xingXingIndex = (AccountData.CurLevel()) % 6;
                for (int i = 0; i < xingXingIndex - 1; i++)
                {
                    allXingXing[i].SetActive(true);
                }

            }
            dW_Icon.transform.localScale = Vector3.one * 0.5f;
            dW_Icon.transform.DOScale(Vector3.one * 1.2f, 0.8f);
            // After the 1 s pop-in, the star for the current level flies in; level 4 uses
            // allXingXingFly[3] and level 1 uses allXingXingFly[0].
            dW_Icon.transform.DOScale(Vector3.one, 0.2f).SetDelay(0.8f).onComplete = () => {
                if (((AccountData.CurLevel()) % 6) >= 1)
                {
                    int xingXingIndex = (AccountData.CurLevel()) % 6;
                    allXingXingFly[xingXingIndex - 1].SetActive(true);
                }
            };

            allWaitTime = updateDwImageTime + XingXingFlyTime + dW_IconTime;
            StartCoroutine(SetShowState());
        }

        ShowBaoShi();
        ShowChiBang();
    }

    /// <summary>
    /// Spins the light background at 100 degrees per second about its z axis.
    /// </summary>
    private void Update()
    {
        lightBg.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 100));
    }

    private void Init()
    {

        for (int i = 0; i < allXingXingFly.Length; i++)
        {
            allXingXingFly[i].SetActive(false);
        }
        for (int i = 0; i < allXingXing.Length; i++)
        {
            allXingXing[i].SetActive(false);
        }

        for (int i = 0; i < allChiBang.Length; i++)
        {
            allChiBang[i].SetActive(false);
        }
        for (int i = 0; i < allBaoShi.Length; i++)
        {
            allBaoShi[i].SetActive(false);
        }
        king.SetActive(false);
    }
    void ShowBaoShi()
    {
        // The current tier's gem appears from the third level of each cycle: levels 3, 4 and 5
        // qualify, while level 6 gives 6 % 6 = 0 and does not.
        var needActive = AccountData.CurLevel() % 6 >= 3;
        for (int i = 0; i < allBaoShi.Length; i++)
        {
            allBaoShi[i].SetActive(false);
        }

        int dwLevel = AccountData.FromLevelGetDuanWeiLevel();
        if ((dwLevel - 1) < allBaoShi.Length)
        {
            allBaoShi[dwLevel - 1].SetActive(needActive);
        }
    }
    void ShowChiBang()
    {
        // Wings appear only on the fifth level of a cycle, growing from 0.5 to 1.2 and back to 1
        // over 1 s.
        var needActive = AccountData.CurLevel() % 6 == 5;

        for (int i = 0; i < allChiBang.Length; i++)
        {
            allChiBang[i].SetActive(false);
        }

        int dwLevel = AccountData.FromLevelGetDuanWeiLevel();
        if ((dwLevel - 1) < allChiBang.Length)
        {
            allChiBang[dwLevel - 1].SetActive(needActive);
            allChiBang[dwLevel - 1].transform.localScale = Vector3.one * 0.5f;
            allChiBang[dwLevel - 1].transform.DOScale(Vector3.one * 1.2f, 0.8f);
            allChiBang[dwLevel - 1].transform.DOScale(Vector3.one, 0.2f).SetDelay(0.8f);
        }

    }
    void ShowRibbon(int index)
    {
        xxRibbon.sprite = allRibbon[index];
    }
    /// <summary>
    /// Waits allWaitTime plus waitTime, which the caller sets before starting the coroutine, then
    /// hides this panel and the win background and notifies listeners.
    /// </summary>
    IEnumerator SetShowState()
    {
        yield return new WaitForSeconds(allWaitTime + waitTime);
        StopCoroutine(SetShowState());
        this.gameObject.SetActive(false);
        WinAnimBG.SetActive(false);
        Singleton<DelegateMgr>.Instance.endPanelAnim?.Invoke();
    }
   
}
