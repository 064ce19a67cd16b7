/*
 * Drives Java payment code on the current Unity activity, which also logs in at start and replays
 * earlier purchases. Init stores the activity as jo, passes seven keys and logs in at once.
 * OnPayResult reads a '|'-separated message. Status codes 0, 1 and -1 settle the pending Pay
 * callback once, as in PayBase. A "restore" message grants the goods of a named product locally
 * and tells the Java side to drop that cached request id.
 */
using BelviNia.TJAndroid.Tools;
using UnityEngine;
using System;

namespace BelviNia.TJAndroid.Pay
{
    public class HuaweiPay : PayBase
    {
        public HuaweiPay()
        {

        }

        public override void Init(params string[] key)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//初始化jo
            }

            // All seven key entries are read, so a shorter array throws before login is attempted.
            jo.Call("init", key[0], key[1], key[2], key[3], key[4], key[5], key[6]);
            OnLoginGame();
        }

        public override void OnLoginGame()
        {
            jo.Call("loginGame");
        }

        public override void OnSwitchAccount()
        {
            // Switching account here only calls the Java showfloat method; no login call is made.
            jo.Call("showfloat");
        }

        public override void OnPayResult(string result)
        {
            // Fields are the status, then for a success the request id, and for a restore the
            // product name and request id; those messages need two or three fields or the indexing
            // below throws.
            var resultArr = result.Split('|');

            if ("0" == resultArr[0])
            {
                TJLog("支付成功");
                // The cached request id is removed on success before the game callback runs, so
                // the same id is not left cached on the Java side.
                jo.Call("removeCacheRequestId", resultArr[1]);
                if (null != payCallBack)
                {
                    payCallBack(true);
                    // Clearing the callback makes it fire at most once per Pay, even if a
                    // duplicate result arrives.
                    payCallBack = null;
                }

                // Analytics is reported on every success message, even when no callback is
                // pending.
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
            else if (resultArr[0] == "restore")
            {
                // A restore whose name matches none of the branches below grants nothing and
                // leaves its request id cached.
                TJLog("恢复购买：" + resultArr[1]);
                // Each pack branch removes the request id first, then adds coins and hints,
                // unlocks one or two shop items and sets a PlayerPrefs flag for that pack before
                // showing a toast.
                if (resultArr[1] == "新手礼包")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 500;
                    CoinData.Instance.hintNum += 1;
                    ShopWater.Unlock(5);
                    // This pack's flag is stored as the string from true.ToString() through
                    // SetString, while the later packs store the int 1.
                    PlayerPrefs.SetString("GHPack", true.ToString());
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "超值礼包")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 500;
                    CoinData.Instance.hintNum += 2;
                    ShopWater.Unlock(4);
                    PlayerPrefs.SetInt("Pack1", 1);
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "精品礼包")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 3000;
                    CoinData.Instance.hintNum += 5;
                    ShopWater.Unlock(6);
                    PlayerPrefs.SetInt("Pack2", 1);
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "臻品礼包")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 5600;
                    CoinData.Instance.hintNum += 9;
                    // This pack and the next unlock through ShopLook rather than ShopWater.
                    ShopLook.Unlock(9);
                    PlayerPrefs.SetInt("Pack3", 1);
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "贪吃礼包")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 10000;
                    CoinData.Instance.hintNum += 16;
                    ShopLook.Unlock(7);
                    ShopLook.Unlock(10);
                    PlayerPrefs.SetInt("Pack4", 1);
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "600金币")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 600;

                    // The first coin restore also pays a one-time 20% bonus: here 600 coins plus
                    // 120. FirstPay is then saved as false, so later coin restores skip the bonus.
                    if (bool.Parse(PlayerPrefs.GetString("FirstPay", "true")))
                    {
                        PlayerPrefs.SetString("FirstPay", false.ToString());
                        CoinData.Instance.currentCoinNum += 120;
                    }
                    TJSDKBase.Instance.ShowToast("恢复购买成功");

                }
                else if (resultArr[1] == "1080金币")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 1080;

                    if (bool.Parse(PlayerPrefs.GetString("FirstPay", "true")))
                    {
                        PlayerPrefs.SetString("FirstPay", false.ToString());
                        CoinData.Instance.currentCoinNum += 216;
                    }
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "3800金币")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 3800;

                    // Same bonus rule: 3800 coins get 760 extra only while FirstPay still reads
                    // true.
                    if (bool.Parse(PlayerPrefs.GetString("FirstPay", "true")))
                    {
                        PlayerPrefs.SetString("FirstPay", false.ToString());
                        CoinData.Instance.currentCoinNum += 760;
                    }
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "10800金币")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 10800;

                    if (bool.Parse(PlayerPrefs.GetString("FirstPay", "true")))
                    {
                        PlayerPrefs.SetString("FirstPay", false.ToString());
                        CoinData.Instance.currentCoinNum += 2160;
                    }
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "16000金币")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    CoinData.Instance.currentCoinNum += 16000;

                    if (bool.Parse(PlayerPrefs.GetString("FirstPay", "true")))
                    {
                        PlayerPrefs.SetString("FirstPay", false.ToString());
                        CoinData.Instance.currentCoinNum += 3200;
                    }
                    TJSDKBase.Instance.ShowToast("恢复购买成功");
                }
                else if (resultArr[1] == "三日卡")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    // Card restores store 3, 7 or 30 in VipType and set StartTime to the current
                    // time; unlike the branches above, they show no toast.
                    PlayerPrefs.SetInt("VipType", 3);
                    CoinData.Instance.StartTime = DateTime.Now;
                }
                else if (resultArr[1] == "周卡")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    PlayerPrefs.SetInt("VipType", 7);
                    CoinData.Instance.StartTime = DateTime.Now;
                }
                else if (resultArr[1] == "月卡")
                {
                    jo.Call("removeCacheRequestId", resultArr[2]);
                    PlayerPrefs.SetInt("VipType", 30);
                    CoinData.Instance.StartTime = DateTime.Now;
                }
            }
        }
    }
}
