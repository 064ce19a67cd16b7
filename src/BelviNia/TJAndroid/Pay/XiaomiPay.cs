/*
 * Creates a Java object of class com.mi.pay.Main, inits it with two keys, registers the result
 * receiver and logs in at once. Exit calls the Java onExitGame.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class XiaomiPay : PayBase
    {
        public XiaomiPay()
        {

        }
        /// <summary>
        /// 不用com.unity3d.player.UnityPlayer
        /// </summary>
        public override void Init(params string[] key)
        {
            jo = new AndroidJavaObject("com.mi.pay.Main");//初始化jo
            jo.Call("init", key[0], key[1]);
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            OnLoginGame();
        }

        public override void OnLoginGame()
        {
            jo.Call("login");
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, System.Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            // Only the amount is sent, as an int, so it must be a whole-number string: "6" is sent
            // as 6. With "6.5", int.Parse throws after the fields are set but before the callback
            // is stored.
            jo.Call("pay", int.Parse(mMoneyAmount));
            this.payCallBack = payCallBack;
        }

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }
    }
}
