/*
 * Runs a loading bar. On enable it clears AccountData.loadingIsOver, shows a random tip, and
 * tweens the image fill from startFillAmount to 1 over AccountData.loadTime seconds, printing the
 * percentage each frame. When the tween ends the object deactivates itself. OnDisable then sets
 * loadingIsOver back to true and, when loadTime is 2, raises the endGetBoxAnim delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using DG.Tweening;

public class LoadPanelAnim : MonoBehaviour
{
    public Image curImage;

    public float startFillAmount = 0.6f;

    public float needTime = 0.01f;

    public Text percentTxt;

    public Text propTipText;

    private void OnEnable()
    {
        AccountData.loadingIsOver = false;
        curImage.fillAmount = startFillAmount;
        // Random.Range on ints excludes the upper bound, so tipIndex is 4 to 10 and keys run gameMsg_04
        // to gameMsg_10.
        int tipIndex = Random.Range(4, 11);
        string key = "";
        if (tipIndex < 10)
        {
            key = "gameMsg_0" + tipIndex;
        }
        else
        {
            key = "gameMsg_" + tipIndex;
        }

        // If the key has no row, the tip keeps its previous text. Language 0 picks text_cn, and
        // any other value picks text_en.
        if (Table_text_language.data.TryGetValue(key, out Table_text_language.Data row))
        {
            propTipText.text = AccountData.language == 0 ? row.text_cn : row.text_en;
        }
        curImage.DOFillAmount(1, AccountData.loadTime).onComplete = () =>
        {
            this.gameObject.SetActive(false);
        };
    }

    private void Update()
    {
        // The cast truncates, so a fill of 0.6 shows "60%" and 0.999 shows "99%".
        percentTxt.text =(int)(curImage.fillAmount * 100) + "%";
    }

    private void OnDisable()
    {
        AccountData.loadingIsOver = true;
        if(AccountData.loadTime == 2)
        {
            Singleton<DelegateMgr>.Instance.endGetBoxAnim?.Invoke();
        }
    }
}
