/*
 * Test button that steps the current map index shown in a text, wrapping to 0 past the last map,
 * and broadcasts the change.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class SettingCurMapID_Test : MonoBehaviour
{
    public Text curMapIDShowTxt;
    public Button settingCurMapIDBtn;

    private void Start()
    {
        settingCurMapIDBtn.onClick.AddListener(() =>
        {
            if (int.TryParse(curMapIDShowTxt.text, out int curMapid))
            {
                // With mapNums of 3, text "2" becomes 0 and text "0" becomes 1; non-numeric text
                // changes nothing.
                if (curMapid + 1 < AccountData.mapNums)
                {
                    curMapid = curMapid + 1;
                }
                else
                {
                    curMapid = 0;
                }
                AccountData.curMapIndex = curMapid;
                Singleton<DelegateMgr>.Instance.updateCurrentMapNameTxt?.Invoke(AccountData.curMapIndex);
                curMapIDShowTxt.text = curMapid.ToString();
            }
        });
    }

}
