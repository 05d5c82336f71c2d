/*
 * Plays the tier-up result. A sprite sequence runs in image while a card holding the old tier icon
 * zooms in and flips about Y, switching to the new icon at the midpoint of the flip. When the
 * sequence ends, the tier name fades in, followed by the extra text and the close button; the
 * close button deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class EndPanelUpLevelAnim : MonoBehaviour
{
    public Sprite[] sprites;
    public Sprite[] allDwSprites;
    public Image image;

    public GameObject upLevelAnimPar;

    public float timeDis = 1;

    public Image dWIconLast;
    public Image dWIconNew;

    public Text dWTxt;
    public Text dWTxtNew;
    public Text otherTxt;
    public Button closeBtn;
    public Text curDwTxt;

    private int curIndex;
    // Start is called before the first frame update
    void Start()
    {
        closeBtn.onClick.AddListener(()=> {
            this.gameObject.SetActive(false);
        });
    }

    private void OnEnable()
    {
        // The close button stays disabled until SettingTextState runs, so the panel cannot be
        // dismissed partway through the animation.
        closeBtn.enabled = false;
       
        curIndex = 0;
        image.gameObject.SetActive(true);
        image.sprite = sprites[curIndex];

        //段位升级动画
        InvokeRepeating("UpdateSprite", 0, timeDis);

        //段位进度动画

        upLevelAnimPar.transform.localScale = Vector3.one * 3.5f;
        upLevelAnimPar.transform.DOScale(Vector3.one , 0.28f);
        
       

        dWIconLast.color = new Color(1, 1, 1, 0);
        dWIconLast.color = new Color(1, 1, 1, 0);

        dWIconLast.DOFade(1, 0.28f);
        dWIconLast.DOFade(1, 0.28f);

        upLevelAnimPar.transform.rotation = Quaternion.identity;
        // At 90 degrees the card is edge-on, so turning on dWIconNew there hides the swap; the
        // second turn, to 180 degrees, takes 0.56 s.
        upLevelAnimPar.transform.DORotate(new Vector3(0, 90, 0), 0.63f, RotateMode.Fast).onComplete = ()=>{
            upLevelAnimPar.transform.DORotate(new Vector3(0, 180, 0), 0.56f, RotateMode.Fast);
            dWIconNew.gameObject.SetActive(true);
        };

        dWTxt.gameObject.SetActive(false);
        dWTxt.color = new Color(1, 1, 1, 0);
        otherTxt.gameObject.SetActive(false);

        // Table_level.data is indexed by the level number directly, while the sprite arrays are
        // indexed by level - 1.
        dWTxt.text = Table_level.data[AccountData.lastLevel].level_num;
        dWIconLast.sprite = allDwSprites[AccountData.lastLevel - 1];

        dWIconNew.sprite = allDwSprites[AccountData.CurLevel()-1];

        dWTxtNew.text = Table_level.data[AccountData.CurLevel()].level_num;

        dWIconNew.gameObject.SetActive(false);
        curDwTxt.text = Table_level.data[AccountData.CurLevel()].level_name;
        curDwTxt.gameObject.SetActive(false);



    }

    void UpdateSprite()
    {
        curIndex++;
        // Each repeated call shows the next sprite; the call that pushes curIndex to
        // sprites.Length ends the sequence, and SettingTextState follows 0.4 s of fade plus 0.4 s
        // of delay later.
        if (curIndex < sprites.Length)
        {
            image.sprite = sprites[curIndex];
        }
        else
        {
            image.gameObject.SetActive(false);
            CancelInvoke("UpdateSprite");

            curDwTxt.gameObject.SetActive(true);
            curDwTxt.DOFade(1, 0.4f).onComplete = ()=> {
                Invoke("SettingTextState", 0.4f);
            };

        }
    }
    void SettingTextState()
    {
        otherTxt.gameObject.SetActive(true);
        closeBtn.enabled = true;
    }

    void ShowNewDwIcon()
    {
        upLevelAnimPar.transform.DORotate(new Vector3(0, 180, 0), 0.56f, RotateMode.Fast);
        dWIconNew.gameObject.SetActive(true);
    }
}
