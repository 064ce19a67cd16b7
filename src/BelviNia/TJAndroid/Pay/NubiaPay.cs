/*
 * Stores the current Unity activity as jo and registers the result receiver before calling init
 * with three keys. Payment, results and exit all come from PayBase.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class NubiaPay : PayBase
    {
        public NubiaPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            jo.Call("init", key[0], key[1], key[2]);
        }
    }
}
