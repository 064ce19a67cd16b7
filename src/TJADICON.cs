/*
 * Shows an ad icon that pulses forever between 0.9 and 1.1 scale, and starts hidden and
 * unclickable through an added CanvasGroup. A coroutine checks every half second until ads are
 * enabled and the SDK reports an icon ready. It then sets the sprite, reports the show, and makes
 * the icon visible and clickable. Clicking opens the icon's link, and Close destroys the icon.
 * Checking stops after the first successful show, so the icon is filled only once.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using BelviNia.TJAndroid.TJMiniAd;
using UnityEngine;
using UnityEngine.UI;


public class TJADICON : MonoBehaviour
{
    public Image icon;
    CanvasGroup CG;

    // Start is called before the first frame update
    void Start()
    {
        CG = gameObject.AddComponent<CanvasGroup>();
        CG.alpha = 0;
        CG.blocksRaycasts = false;
        transform.localScale = Vector3.one * 0.9f;
        DOTween.Sequence()
            .Append(transform.DOScale(Vector3.one * 1.1f, 0.7f))
            .Append(transform.DOScale(Vector3.one * 0.9f, 0.7f))
            .SetLoops(-1);

        StartCoroutine(waitIcon());
    }

    IEnumerator waitIcon()
    {
        while (true)
        {
            if (TJCfg.adOpen && TJMain.Instance.isIconReady())
            {
                TJDataItem data = TJMain.Instance.GetIconData();
                Debug.Log("IconData = " + data);

                icon.sprite = data.iconSprite;
                //show icon
                TJMain.Instance.ShowIconEvent();

                CG.blocksRaycasts = true;
                CG.alpha = 1;
                Debug.Log("icon show");
                break;
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
        }

    }

    public void Close()
    {
        Destroy(gameObject);
    }

    public void OnClick()
    {
        TJMain.Instance.OpenIconUrl(null);
    }
}
