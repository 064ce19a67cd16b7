/*
 * Shared base for the Android payment classes. A subclass's Init must set jo, the Java object that
 * every call goes through. Pay records the price, name and description and keeps the caller's
 * callback until OnPayResult receives a '|'-separated status. Login and account switching only log
 * an error unless overridden, and exit quits through TJTools.
 */
using BelviNia.TJAndroid.Tools;
using BelviNia.Tools;
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class PayBase : TJLogger
    {

        protected AndroidJavaObject jo;

        protected Action<bool> payCallBack;//支付成功则callback(true); 失败callback(false)

        /// <summary>
        /// These are kept from the last Pay so that a later success can be reported to AnalyzePay.
        /// </summary>
        protected string mMoneyAmount;
        protected string mProductName;
        protected string mProduceDesc;

        public PayBase()
        {

        }

        public virtual void Init(params string[] key)
        {
            TJLogError("请重载 Init 方法");
        }

        /// <summary>
        /// moneyAmount  商品单价;
        /// </summary>
        public virtual void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;
            // jo stays null until a subclass's Init has set it, so calling Pay before Init throws.
            jo.Call("pay", moneyAmount, productName, produceDesc);
            this.payCallBack = payCallBack;
        }

        public virtual void OnPayResult(string result)
        {
            var resultArr = result.Split('|');

            // Status "0" is success, "1" failure and "-1" cancel. Any other status is ignored and
            // the callback stays pending. Each handled case clears the callback so it fires at
            // most once.
            if ("0" == resultArr[0])
            {
                TJLog("支付成功");
                if (null != payCallBack)
                {
                    payCallBack(true);
                    payCallBack = null;
                }

                TJSDKBase.Instance.AnalyzePay(mMoneyAmount, mProductName, null);
            }
            else if ("1" == resultArr[0])
            {
                TJLog("支付失败");
                if (null != payCallBack)
                {
                    payCallBack(false);
                    payCallBack = null;
                }
            }
            else if ("-1" == resultArr[0])
            {
                TJLog("支付取消");
                if (null != payCallBack)
                {
                    payCallBack(false);
                    payCallBack = null;
                }
            }
        }

        public virtual void OnLoginGame()
        {
            TJLogError("请重载 OnLoginGame 方法");
        }

        public virtual void OnSwitchAccount()
        {
            TJLogError("请重载 OnSwitchAccount 方法");
        }

        public virtual void OnExitGame()
        {
            BelviNia.TJAndroid.Tools.TJTools.Instance.QuitGame();
        }
    }
}
