/*
 * Stores the current Unity activity as jo and only registers the result receiver, with no init
 * call. Payment and results use PayBase, and exit calls the Java onExitGame instead of quitting
 * directly.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class JinliPay : PayBase
    {
        public JinliPay()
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

        public override void OnExitGame()
        {
            jo.Call("onExitGame");
        }
    }
}
