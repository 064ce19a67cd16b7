/*
 * Stores the current Unity activity as jo, registers the result receiver, calls initIncent with
 * two keys and a fixed label, and logs in at once. Pay and result handling are inherited from
 * PayBase.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class MzwPay : PayBase
    {
        public MzwPay()
        {

        }
        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("initIncent", key[0], key[1], "激励视频");
            OnLoginGame();
        }

        public override void OnLoginGame()
        {
            jo.Call("login");
        }
    }
}
