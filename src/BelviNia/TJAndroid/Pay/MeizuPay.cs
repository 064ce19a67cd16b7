/*
 * Stores the current Unity activity as jo, inits it with three keys and logs in, and only after
 * that registers the result receiver. Payment uses PayBase.Pay with the raw amount string.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class MeizuPay : PayBase
    {
        public MeizuPay()
        {

        }

        public override void Init(params string[] key)//AppID   AppKey   BuyingKey
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }
            jo.Call("init", key[0], key[1], key[2]);
            jo.Call("login");
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
        }
    }
}
