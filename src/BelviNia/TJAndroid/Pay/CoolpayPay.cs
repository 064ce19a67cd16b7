/*
 * Connects PayBase to Java payment code reached through the current Unity activity. Init stores
 * that activity as jo, registers the "TJSDK"/"OnPayResult" result receiver and passes three keys,
 * with key[2] parsed as an int. Pay converts the decimal price to whole cents before calling Java,
 * and results come back through the inherited OnPayResult.
 */
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class CoolpayPay : PayBase
    {
        public class Direction
        {
            public const string landscape = "0";
            public const string portrait = "1";
        }

        public CoolpayPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("init", key[0], key[1], int.Parse(key[2]));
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
            // The price is sent in cents as a string: for "9.99", 9.99f * 100 rounds to 999 and
            // "999" is passed.
            jo.Call("pay", Mathf.RoundToInt(float.Parse(moneyAmount) * 100).ToString(), productName, produceDesc);
            this.payCallBack = payCallBack;
        }
    }
}
