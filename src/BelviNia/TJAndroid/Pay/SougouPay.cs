/*
 * Stores the current Unity activity as jo, registers the result receiver and inits with one key.
 * Pay sends the price as a whole-unit int, and exit calls the Java onExitGame.
 */
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class SougouPay : PayBase
    {
        public SougouPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("init", key[0]);

        }

        /// <summary>
        /// moneyAmount  商品单价
        /// </summary>

        public override void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            // The cast truncates toward zero and drops any fraction: "6.5" is sent as 6, and
            // "0.99" as 0.
            jo.Call("pay", (int)(float.Parse(moneyAmount)), productName, produceDesc);
            this.payCallBack = payCallBack;
        }

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }
    }

}
