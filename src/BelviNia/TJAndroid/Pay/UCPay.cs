/*
 * Stores the current Unity activity as jo, registers the result receiver, inits with two keys and
 * logs in at once. Pay uses PayBase with the raw amount string, and exit calls the Java
 * onExitGame. The Direction values here are words, not the digit codes used by other classes.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class UCPay : PayBase
    {
        public class Direction
        {
            public const string landscape = "landscape";
            public const string portrait = "portrait";
        }

        public UCPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("init", key[0], key[1]);
            OnLoginGame();
        }

        public override void OnLoginGame()
        {
            jo.Call("login");
        }

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }
    }
}
