/*
 * A persistent bridge to the Android side: it forwards pay results to payBase, shows toasts on the
 * current activity, and sends analytics events through TJGsa.
 */
using System.Collections.Generic;
using BelviNia;
using BelviNia.TJAndroid.Pay;
using UnityEngine;

public class TJSDKBase : MonoSingleton<TJSDKBase>
{
    public PayBase payBase;

    protected override void Awake()
    {
        base.Awake();
        // Renamed in Awake so the object carries the fixed name TJSDK however it was created.
        gameObject.name = "TJSDK";
    }

    public void OnPayResult(string result)
    {
        payBase.OnPayResult(result);
    }

    /// <summary>
    /// Handles results the same way as OnPayResult, under a second name.
    /// </summary>
    public void OnPayReciever(string result)
    {
        OnPayResult(result);
    }

    public void ShowToast(string text)
    {
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call("showToast", text);
        }
    }

    public void AnalyzeEvent(string id, Dictionary<string, string> dic)
    {
        TJGsa.Event(new TJGsa.Param { id = id, dic = dic });
    }

    public void AnalyzePay(string money, string product, Dictionary<string, string> dic)
    {
        // The dictionary is copied so the caller's is left unchanged, and null starts from an
        // empty one. money and product replace any existing keys of the same name.
        var payDic = dic == null ? new Dictionary<string, string>() : new Dictionary<string, string>(dic);
        payDic["money"] = money;
        payDic["product"] = product;
        TJGsa.Event(new TJGsa.Param { id = "pay", dic = payDic });
    }
}
