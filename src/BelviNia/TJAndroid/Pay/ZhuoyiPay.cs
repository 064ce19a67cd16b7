/*
 * Holds two payment classes. ZhuoyiOldPay stores the current Unity activity as jo, registers the
 * result receiver and sends the price exactly as given, and its exit goes to the Java onExitGame.
 * ZhuoyiPay builds its own Java object of class com.zhuoyi.pay.Main, sends whole cents and leaves
 * exit to PayBase.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class ZhuoyiOldPay : PayBase
    {
        public ZhuoyiOldPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }

            jo.Call("setCallBack", "TJSDK", "OnPayResult");
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, System.Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            jo.Call("pay", moneyAmount, productName, produceDesc);
            this.payCallBack = payCallBack;
        }

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }
    }


    public class ZhuoyiPay : PayBase
    {
        public ZhuoyiPay()
        {

        }

        public override void Init(params string[] key)
        {
            // The null check makes Init take effect once per instance: later calls keep the
            // existing jo and ignore any new keys.
            if (null == jo)
            {
                jo = new AndroidJavaObject("com.zhuoyi.pay.Main");//初始化jo
                jo.Call("init", key[0], key[1]);
                jo.Call("setCallBack", "TJSDK", "OnPayResult");
            }
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, System.Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            // Cents are sent as a string: "1.5" gives 150 and "150" is sent.
            jo.Call("pay", Mathf.RoundToInt(float.Parse(moneyAmount) * 100).ToString(), productName, produceDesc);
            this.payCallBack = payCallBack;
        }

    }
}
