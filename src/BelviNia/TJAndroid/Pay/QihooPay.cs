/*
 * Stores the current Unity activity as jo, registers the result receiver and logs in through
 * doSdkLogin at once. Switching account maps to doSdkSwitchAccount, and exit maps to doSdkQuit, so
 * quitting is left to the Java side rather than TJTools.
 */
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class QihooPay : PayBase
    {
        public QihooPay()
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
            jo.Call("doSdkLogin");
        }

        public override void OnSwitchAccount()
        {
            jo.Call("doSdkSwitchAccount");
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            // Cents are sent as a string: "12.5" gives 1250 and "1250" is sent.
            jo.Call("pay", Mathf.RoundToInt(float.Parse(moneyAmount) * 100).ToString(), productName, produceDesc);
            this.payCallBack = payCallBack;
        }

        public override void OnExitGame()
        {
            jo.Call("doSdkQuit");
        }
    }
}
