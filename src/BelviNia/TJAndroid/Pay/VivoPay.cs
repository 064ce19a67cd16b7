/*
 * Stores the current Unity activity as jo, registers the result receiver and inits with three
 * keys. Pay normalizes the price before sending it, and exit calls the Java onExitGame.
 */
using BelviNia.TJAndroid.Tools;
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class VivoPay : PayBase
    {
        public enum PayType
        {
            board,
            weixin,
            alipay
        }

        public VivoPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }

            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("init", key[0], key[1], key[2]);
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            // The two-decimal form is both stored and sent, so "6" becomes "6.00" for Java and for
            // the later AnalyzePay report. A non-numeric amount throws here, before any field is
            // stored.
            mMoneyAmount = float.Parse(moneyAmount).ToString("0.00");
            mProductName = productName;
            mProduceDesc = produceDesc;
            jo.Call("pay", mMoneyAmount, productName, produceDesc);
            this.payCallBack = payCallBack;
        }

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }
    }
}
