/*
 * Creates a Java object of class com.m4399.pay.Main and inits it with two keys and key[2] parsed
 * as an int. Pay passes the raw amount string and the product name, leaving out the description.
 * No result receiver is registered here, and OnPayResult only defers to PayBase.
 */
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class M4399Pay : PayBase
    {
        public class Direction
        {
            public const string landscape = "0";
            public const string portrait = "1";
            public const string landscape_op = "8";
            public const string portrait_op = "9";
        }


        public M4399Pay()
        {

        }

        public override void Init(params string[] key)
        {
            jo = new AndroidJavaObject("com.m4399.pay.Main");//初始化jo
            jo.Call("init", key[0], key[1], int.Parse(key[2]));
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            jo.Call("pay", moneyAmount, productName);
            this.payCallBack = payCallBack;
        }

        public override void OnPayResult(string result)
        {
            base.OnPayResult(result);
        }
    }
}
