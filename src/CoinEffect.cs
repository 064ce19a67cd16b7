/*
 * Shows the coin effect: it plays the Coin sound, grows from zero to full scale over half a
 * second, then hides itself.
 */
using DG.Tweening;
using UnityEngine;

public class CoinEffect : MonoBehaviour
{
    public void PlayEffect()
    {
        gameObject.SetActive(true);
        SoundManger.Instance.PlaySound("Coin");
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
