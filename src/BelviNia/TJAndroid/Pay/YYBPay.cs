/*
 * Stores the current Unity activity as jo, registers the result receiver, and calls init with one
 * key and a new UnityScreenCaptureHelper. It then logs in at once through login_guest; switching
 * account calls doSdkSwitchAccount.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class YYBPay : PayBase
    {
        public YYBPay()
        {

        }
        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }

            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("init", key[0], new UnityScreenCaptureHelper());
            OnLoginGame();
        }

        public override void OnLoginGame()
        {
            jo.Call("login_guest");
        }

        public override void OnSwitchAccount()
        {
            jo.Call("doSdkSwitchAccount");
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, System.Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            // The price is scaled by 10, not 100, and truncated: "6" is sent as "60", and "0.99"
            // as "9".
            jo.Call("pay", ((int)(float.Parse(moneyAmount) * 10)).ToString(), productName, produceDesc);
            this.payCallBack = payCallBack;
        }
    }
}
