/*
 * Language picker: each button saves its language code, 0 for Chinese and 1 for English,
 * broadcasts changeLanguage so open panels can redraw their text, then closes itself with a click
 * sound.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;


public class SetUpPanel : BaseUI
{
    public Button chineseBtn;
    public Button englishBtn;

    protected override void Start()
    {
        chineseBtn.onClick.AddListener(()=> 
        {
            AccountData.ChangeLanguage(0);
            Singleton<DelegateMgr>.Instance.changeLanguage?.Invoke();
            Singleton<UIMgr>.Instance.CloseUI(this.gameObject);
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });
        englishBtn.onClick.AddListener(()=> 
        {
            AccountData.ChangeLanguage(1);
            Singleton<DelegateMgr>.Instance.changeLanguage?.Invoke();
            Singleton<UIMgr>.Instance.CloseUI(this.gameObject);
            Singleton<SoundMgr>.Instance.PlaySoundEffect("click");
        });
    }
}
