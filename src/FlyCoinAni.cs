using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flies a few coins from fromPosObj to toPosObj under parent (this object when unset) and
/// removes each one as it lands.
/// </summary>
public class FlyCoinAni : MonoBehaviour
{
    public GameObject coinObjPrefab;
    public GameObject fromPosObj;
    public GameObject toPosObj;
    public GameObject parent;
    private const int coinNum = 5;
    private const float flyTime = 0.5f;

    public void RunAni()
    {
        Transform root = parent != null ? parent.transform : transform;
        for (int i = 0; i < coinNum; i++)
        {
            GameObject coin = Instantiate(coinObjPrefab, root);
            coin.SetActive(true);
            coin.transform.position = fromPosObj.transform.position;
            coin.transform.DOMove(toPosObj.transform.position, flyTime).SetDelay(i * 0.05f).onComplete = () => Destroy(coin);
        }
    }
}
