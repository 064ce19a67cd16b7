/*
 * Creates a Java object of class com.migu.Main, inits it without keys and registers the result
 * receiver. Pay takes a billing index instead of a price and sends it with the constant 2. That
 * index is what lands in mMoneyAmount, so AnalyzePay later receives the index.
 */
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class MiguPay : PayBase
    {
        public MiguPay()
        {

        }

        public override void Init(params string[] key)
        {
            jo = new AndroidJavaObject("com.migu.Main");//初始化jo
            jo.Call("init");
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
        }

        public override void Pay(string billingIndex, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = billingIndex;
            mProductName = productName;
            mProduceDesc = produceDesc;
            jo.Call("pay", 2, billingIndex);
            this.payCallBack = payCallBack;
        }

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }
    }
}
