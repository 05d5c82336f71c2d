/*
 * Shows a short text hint. On Start it drifts up 150 units over 5 seconds and fades out over 3
 * seconds. SetMassage sets the text and colour, then destroys the object after 1 second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
//只提示语的动画

public class Tips : MonoBehaviour {
    [SerializeField]
    private Animator ani;
    [SerializeField]
    private Text text;

    private void Start()
    {
        this.transform.DOLocalMoveY(this.transform.localPosition.y + 150, 5);
        text.DOFade(0, 3);
    }

    public void SetMassage(string msg, int colorType = 0) {
        this.text.text = msg;
        // Any colorType other than 0 or 1 keeps the Text's existing colour.
        if (colorType == 0) {
            text.color = Color.black;
        } else if (colorType == 1) {
            text.color = Color.red;
        }
        
        // The one-second wait ends the object before the longer move and fade tweens finish.
        StartCoroutine(Wait());
    }
    private void OpenFinish()
    {
        GameObject.Destroy(this.gameObject);
    }
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.0f);
        OpenFinish();
    }
}
