/*
 * Stores the current Unity activity as jo, registers the result receiver and logs in at once. Pay
 * sends the price as a two-decimal string, and exit calls the Java onExitGame instead of quitting
 * through TJTools.
 */
using BelviNia.TJIOS;
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class PapaPay : PayBase
    {
        public PapaPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            OnLoginGame();
        }

        public override void OnLoginGame()
        {
            jo.Call("login");
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            // Only the copy sent to Java is formatted: "6" is sent as "6.00", while mMoneyAmount
            // keeps "6" for the later AnalyzePay report.
            jo.Call("pay", float.Parse(moneyAmount).ToString("0.00"), productName, produceDesc);
            this.payCallBack = payCallBack;
        }

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }

    }
}
