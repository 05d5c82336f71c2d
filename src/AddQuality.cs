/*
 * Popup showing "+quality" that fades, grows to full scale and rises 80 units in one second, then
 * deactivates itself for pool reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class AddQuality : MonoBehaviour
{
    public Text txt;
    public float quality;

    void Start()
    {

    }

    private void OnEnable()
    {
        txt.text = "+"+quality;
        txt.DOFade(0, 1);
        transform.DOScale(1, 1);
        transform.DOLocalMoveY(transform.localPosition.y + 80, 1, false).onComplete = delegate {

            PoolManager.MyDestory(gameObject);

        };
    }

    private void OnDisable()
    {
        transform.localScale = Vector3.one / 2;
        txt.color = Color.white;
        // Undoes the 80-unit rise so the next enable starts from the same height.
        transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - 80);
    }
}
