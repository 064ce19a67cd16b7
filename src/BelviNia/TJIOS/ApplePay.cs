/*
 * Wraps native iOS purchase functions linked into the app. Init, Pay and RestorePay each store the
 * caller's callback in the single static payResultDelegate and pass the native side the static
 * PayResultCallback, which forwards the product id and result flag. Only the callback from the
 * latest of these calls receives results, including results for requests made earlier.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using AOT;

namespace BelviNia.TJIOS
{
    public class ApplePay : MonoSingleton<ApplePay>
    {
        public delegate void PayResultDelegate(string goodID, bool flag);

        private static PayResultDelegate payResultDelegate = null;

        [DllImport("__Internal")]
        private static extern void pay(string goodID, PayResultDelegate callBack);
        [DllImport("__Internal")]
        private static extern void restorePay(PayResultDelegate callBack);
        [DllImport("__Internal")]
        private static extern void initPay(PayResultDelegate callBack);
        public void Init(Action<string, bool> callBack)
        {
            payResultDelegate = (goodID, flag) =>
            {
                callBack(goodID, flag);
            };

            initPay(PayResultCallback);
        }

        public void Pay(string goodID, Action<string, bool> callBack)
        {
            payResultDelegate = (gID, flag) =>
            {
                callBack(gID, flag);
            };

            pay(goodID, PayResultCallback);
        }

        public void RestorePay(Action<string, bool> callBack)
        {
            payResultDelegate = (goodID, flag) =>
            {
                callBack(goodID, flag);
            };

            restorePay(PayResultCallback);
        }

        /// <summary>
        /// The attribute lets this static method be passed to native code under ahead-of-time
        /// compilation, so it must stay static and keep the PayResultDelegate signature.
        /// </summary>
        [MonoPInvokeCallback(typeof(PayResultDelegate))]
        private static void PayResultCallback(string goodID, bool flag)
        {
            if (null != payResultDelegate)
            {
                payResultDelegate(goodID, flag);
            }
        }
    }
}
