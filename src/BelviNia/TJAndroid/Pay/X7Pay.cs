/*
 * Creates a Java object of class com.x7pay.Main, inits it with two keys, then registers the result
 * receiver. Payment and results come from PayBase.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class X7Pay : PayBase
    {
        public X7Pay()
        {

        }

        public override void Init(params string[] key)
        {
            jo = new AndroidJavaObject("com.x7pay.Main");//初始化jo
            jo.Call("init", key[0], key[1]);
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
        }
    }
}
