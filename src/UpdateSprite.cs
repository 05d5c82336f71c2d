/*
 * Plays a tutorial step with a frame animation and a pointing hand. On enable it shows its parent
 * only when the saved "curYinDaoIndex" equals overValue minus one, and an overValue of -1 skips
 * that check. It then cycles the image through allSprites every speedDis seconds. After the last
 * frame it reveals the hand, starts its bobbing, and enables the start button, which stays
 * disabled until then. Disabling stops the cycle, pauses the hand and clears the button's
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpdateSprite : MonoBehaviour//新手引导动画
{
    public GameObject hand;
    public float endValueY = -70;

    public Image currentImage;
    public Sprite[] allSprites;
    public float speedDis = 0.1f;
    private int curIndex = 0;
    private Tweener tweenerHand;

    public int overValue=1;
    public Button startBtn;
    private void OnEnable()
    {
        if (startBtn!=null)
        {
            startBtn.enabled = false;
        }
        if (overValue!=-1)
        {
            // With overValue 3, only a saved index of 2 shows the step; a saved 1 or 3 hides the
            // parent and skips the animation.
            if (PlayerPrefs.GetInt("curYinDaoIndex", 0)>=overValue || PlayerPrefs.GetInt("curYinDaoIndex", 0) != overValue - 1)
            {
                transform.parent.gameObject.SetActive(false);
                return;
            }
            else if(PlayerPrefs.GetInt("curYinDaoIndex", 0) == overValue - 1)
            {
                transform.parent.gameObject.SetActive(true);
            }
        }
        curIndex = 0;
        InvokeRepeating("SettingCurrentSprite", 0, speedDis);
        if (tweenerHand == null)
        {
            // The tween is created once, loops forever (-1) back and forth, and stays paused until
            // the frames finish.
            tweenerHand = hand.transform.DOLocalMoveY(endValueY, 0.2f).SetLoops(-1, LoopType.Yoyo);
            tweenerHand.Pause();
        }
        else
        {
            tweenerHand.Pause();
        }
        hand.SetActive(false);

    }
    void SettingCurrentSprite() {
        if (currentImage!=null)
        {
            if (curIndex<allSprites.Length)
            {
                currentImage.sprite = allSprites[curIndex];
            }
            else
            {
                // The IsPlaying check makes the reveal happen once; later ticks only keep
                // incrementing curIndex.
                if (!tweenerHand.IsPlaying())
                {
                    hand.SetActive(true);
                    tweenerHand.Play();
                    if (startBtn!=null)
                    {
                        startBtn.enabled = true;
                    }
                }
               
            }
            curIndex++;
        }
    }
    private void OnDisable()
    {
        CancelInvoke("SettingCurrentSprite");
        if (tweenerHand != null)
        {
            tweenerHand.Pause();
        }
        if (startBtn!=null)
        {
            startBtn.onClick.RemoveAllListeners();
        }
    }
}
