/*
 * Rank popup that shows a language-specific image, using AccountData.language as the index into
 * allLanguageSprites, and grows its BG from 0.8 to full scale over 0.5 s on each enable.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankPanel : BaseUI
{
    public Image curLanguageImage;
    public Sprite[] allLanguageSprites;
    public Button closeBtn;
    protected override void OnEnable()
    {
        curLanguageImage.sprite = allLanguageSprites[AccountData.language];

        transform.Find("BG").localScale = Vector3.one * 0.8f;
        // The close button stays disabled until the DOTween scale finishes, so it cannot close the
        // panel mid-animation.
        closeBtn.enabled = false;
        transform.Find("BG").DOScale(Vector3.one, 0.5f).onComplete = () =>
        {
            closeBtn.enabled = true;
        };
    }

    protected override void Start()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Singleton<UIMgr>.Instance.CloseUI(this.gameObject);
        });
    }

    protected override void OnDisable()
    {
    }
}
