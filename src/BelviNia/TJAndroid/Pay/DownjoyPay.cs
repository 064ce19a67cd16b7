/*
 * Builds its own Java object of class com.downjoy.pay.Main instead of using the activity,
 * registers the result receiver, then calls init with three keys. Pay sends only the raw amount
 * string, without the name or description, and results go through PayBase.OnPayResult.
 */
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class DownjoyPay : PayBase
    {
        public DownjoyPay()
        {

        }

        public override void Init(params string[] key)
        {
            jo = new AndroidJavaObject("com.downjoy.pay.Main");//初始化jo
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("init", key[0], key[1], key[2]);
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            jo.Call("pay", moneyAmount);
            this.payCallBack = payCallBack;
        }
    }
}
