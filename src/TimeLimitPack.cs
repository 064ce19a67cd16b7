/*
 * Runs a limited-time pack offer: an entry button pulses until the offer's fixed end time passes
 * or the pack is bought, and a panel shows the remaining time each frame. Buying deducts coins and
 * unlocks and equips a water colour, a look and a pencil. It also records the purchase in
 * PlayerPrefs, so the button stays hidden in later sessions. Closing the panel after a purchase
 * reloads the Start scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TimeLimitPack : MonoBehaviour
{
    public GameObject panel;
    public Text time;

    public GameObject timeLimitBtn;

    public GameObject buyBtn;
    public GameObject hasBuyBtn;
    bool isGet;
    public GameObject rmbTip, yxbTip;

    void Awake()
    {
        // A stored purchase hides the button before the pulse check, so an owned pack never
        // animates.
        if (HasBuyChristmasPack)
        {
            timeLimitBtn.SetActive(false);
        }

        if (timeLimitBtn.activeSelf)
        {
            timeLimitBtn.transform.DOScale(Vector3.one * 1.7f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        rmbTip.SetActive(false);
        yxbTip.SetActive(true);
    }

    public void ShowLimit()
    {
        panel.SetActive(true);
        TJGsa.Event(new TJGsa.Param { id = "christmas_open" });
    }

    void Update()
    {
        // Once the current time reaches the fixed end time, the span is zero or negative, and the
        // button is hidden instead of the text being updated.
        if (OverTime - StartTime > System.TimeSpan.Zero)
        {
            time.text = RemainTime;
        }
        else
        {
            timeLimitBtn.SetActive(false);
        }
    }

    public string RemainTime
    {
        get
        {
            System.TimeSpan span = OverTime - StartTime;
            string timeStr = span.Days + "天" + span.Hours + "时" + span.Minutes + "分" + span.Seconds + "秒";
            return timeStr;
        }
    }

    System.DateTime StartTime
    {
        get
        {
            return System.DateTime.Now;
        }
    }

    System.DateTime OverTime
    {
        get
        {
            System.DateTime dt = new System.DateTime(2019, 1, 1);
            return dt;
        }
    }

    public void Close()
    {
        panel.SetActive(false);
        if (isGet)
        {
            isGet = false;
            FadeManager.Instance.JumpScene("Start", 0.5f);

        }

    }

    /// <summary>
    /// The pack costs 2400 coins: with 3000 the balance drops to 600 and the pack is granted; with
    /// 2399 nothing changes and a toast is shown.
    /// </summary>
    public void Buy()
    {
        if (CoinData.Instance.currentCoinNum >= 2400)
        {
            CoinData.Instance.currentCoinNum -= 2400;
            OnPayResult(true);
        }
        else
        {
            TJSDKBase.Instance.ShowToast("金币不足");
        }

    }

    void OnPayResult(bool result = false)
    {
        if (result)
        {
            TJGsa.Event(new TJGsa.Param { id = "christmas_gift" });
            ShopWater.Unlock(20);
            LevelData.Instance.waterColorIndex = 20;
            ShopLook.Unlock(11);
            LevelData.Instance.lookIndex = 11;
            ShopPencel.Unlock(10);
            LevelData.Instance.pencelIndex = 10;
           
            HasBuyChristmasPack = true;
            buyBtn.SetActive(false);
            hasBuyBtn.SetActive(true);
            // Makes the next Close reload the Start scene, once.
            isGet = true;
            TJSDKBase.Instance.ShowToast("购买成功");
        }
        else
        {
            TJSDKBase.Instance.ShowToast("购买失败");
        }
    }

    /// <summary>
    /// Stored as the text of a bool, with false as the default; the setter also hides the entry
    /// button.
    /// </summary>
    bool HasBuyChristmasPack
    {
        get
        {
            return bool.Parse(PlayerPrefs.GetString("HasBuyChristmasPack", false.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("HasBuyChristmasPack", value.ToString());
            timeLimitBtn.SetActive(false);
        }
    }
}
