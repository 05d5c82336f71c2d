/*
 * Toggles two mutually exclusive tip popups, gold and diamond, from their buttons. Opening either
 * one flips its own state and always closes the other, and CloseAllTips hides both.
 */
using UnityEngine;
using UnityEngine.UI;


public class GoldMainPrefabManager : MonoBehaviour
{
    public Button glodTipBtn;
    public Button diamondTipBtn;

    public GameObject goldTip;
    public GameObject diamondTip;

    // Start is called before the first frame update
    void Start()
    {
        glodTipBtn.onClick.AddListener(() => {
            OpenGoldTip();
        });
        diamondTipBtn.onClick.AddListener(() => {
            OpenDiamondTip();
        });
    }

    //添加gold按钮
    public void OpenGoldTip()
    {
        // Pressing the gold button while its tip is open closes it.
        goldTip.SetActive(!goldTip.activeSelf);
        diamondTip.SetActive(false);
    }

    //添加钻石按钮
    public void OpenDiamondTip()
    {
        diamondTip.SetActive(!diamondTip.activeSelf);
        goldTip.SetActive(false);
    }
    
    public void CloseAllTips()
    {
        goldTip.SetActive(false);
        diamondTip.SetActive(false);
    }   
}
