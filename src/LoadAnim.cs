/*
 * Cycles curImage through allSprites, one step every timeDis seconds while enabled, wrapping to
 * the first sprite after the last and restarting from the first sprite on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadAnim : MonoBehaviour
{
    public Sprite[] allSprites;

    public Image curImage;

    public float timeDis = 0.25f;

    private int index;

    private void OnEnable()
    {
        index = 0;
        curImage.sprite = allSprites[index];
        InvokeRepeating("UpdateImageSprite", 0, timeDis);
    }

    private void UpdateImageSprite()
    {
        index++;
        // With 4 sprites the index runs 1, 2, 3, 0, 1 and so on.
        if (index >= allSprites.Length)
        {
            index = 0;
        }
        curImage.sprite = allSprites[index];  
    }

    private void OnDisable()
    {
        index = 0;
        // Cancelling keeps a later enable from stacking a second repeating call.
        CancelInvoke("UpdateImageSprite");
    }
}
