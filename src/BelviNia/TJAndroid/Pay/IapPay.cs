/*
 * Creates a Java object of class com.iapppay.Main and configures it in two steps: setKey with
 * key[2] and key[3], then init, where key[4] must parse as an int. No result receiver is
 * registered here, and Pay is inherited.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class IapPay : PayBase
    {
        public class Direction
        {
            public const string landscape = "0";
            public const string portrait = "1";
            public const string landscape_op = "6";
        }
        public IapPay()
        {

        }

        public override void Init(params string[] key)//应用ID  接口签名 应用私钥  应用公钥  接口版本 渠道号
        {
            jo = new AndroidJavaObject("com.iapppay.Main");//初始化jo
            jo.Call("setKey", key[2], key[3]);
            jo.Call("init", key[0], key[1], int.Parse(key[4]), key[5]);
        }
    }
}
