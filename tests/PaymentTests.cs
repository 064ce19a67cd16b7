/*
 * Tests that drive the player's commands through Run and check the log lines they print: the Java
 * calls each payment channel makes on init and pay, how a price is formatted per channel, the
 * callbacks when the Java side answers, restored purchases granting goods, and login, switch and
 * quit routing. Each test starts from the fresh engine that the PlayTest constructor builds.
 * AndroidJavaObject.payAnswer is static state that sets what the Java side answers to a pay.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PaymentTests : PlayTest
{
    [Theory]
    [InlineData("XiaomiPay id key", "com.mi.pay.Main.init(\"id\", \"key\")", "com.mi.pay.Main.pay(6)")]
    [InlineData("OppoPay", "currentActivity.setUnityCallBack(com.tj.sdk.UnityCallback)", "currentActivity.pay(600, \"p\", \"d\")")]
    [InlineData("CoolpayPay a b 1", "currentActivity.init(\"a\", \"b\", 1)", "currentActivity.pay(\"600\", \"p\", \"d\")")]
    [InlineData("ZhuoyiPay a b", "com.zhuoyi.pay.Main.init(\"a\", \"b\")", "com.zhuoyi.pay.Main.pay(\"600\", \"p\", \"d\")")]
    [InlineData("SamsungPay a b c d e 1 g", "currentActivity.init(\"a\", \"b\", \"c\", \"d\", \"e\", 1, \"g\")", "currentActivity.pay(\"600\", \"p\")")]
    [InlineData("DownjoyPay a b c", "com.downjoy.pay.Main.init(\"a\", \"b\", \"c\")", "com.downjoy.pay.Main.pay(\"6\")")]
    [InlineData("M4399Pay a b 1", "com.m4399.pay.Main.init(\"a\", \"b\", 1)", "com.m4399.pay.Main.pay(\"6\", \"p\")")]
    [InlineData("MiguPay", "com.migu.Main.init()", "com.migu.Main.pay(2, \"6\")")]
    [InlineData("PapaPay", "currentActivity.login()", "currentActivity.pay(\"6.00\", \"p\", \"d\")")]
    [InlineData("SougouPay a", "currentActivity.init(\"a\")", "currentActivity.pay(6, \"p\", \"d\")")]
    [InlineData("YYBPay a", "currentActivity.init(\"a\", com.tj.sdk.UnityScreenCaptureHelper)", "currentActivity.pay(\"60\", \"p\", \"d\")")]
    [InlineData("IapPay a b c d 3 f", "com.iapppay.Main.init(\"a\", \"b\", 3, \"f\")", "com.iapppay.Main.pay(\"6\", \"p\", \"d\")")]
    [InlineData("HuaweiPay a b c d e f g", "currentActivity.init(\"a\", \"b\", \"c\", \"d\", \"e\", \"f\", \"g\")", "currentActivity.pay(\"6\", \"p\", \"d\")")]
    [InlineData("MzwPay a b", "currentActivity.initIncent(\"a\", \"b\", \"激励视频\")", "currentActivity.pay(\"6\", \"p\", \"d\")")]
    public void ChannelInitsWithItsKeysAndPaysInItsPriceForm(string channel, string init, string pay)
    {
        // "frames 1" gives the answer a frame to arrive, so that the pay result line is in the
        // log.
        var lines = Run("channel " + channel, "pay 6 p d", "frames 1").Split('\n');
        Assert.Contains("[java] " + init, lines);
        Assert.Contains("[java] " + pay, lines);
        // The answer in effect here reports failure, so every channel logs False.
        Assert.Contains("pay result: False", lines);
    }

    [Theory]
    [InlineData("QihooPay", "currentActivity.pay(\"53\", \"p\", \"d\")")]
    [InlineData("SamsungPay a b c d e 1 g", "currentActivity.pay(\"53\", \"p\")")]
    [InlineData("ZhuoyiPay a b", "com.zhuoyi.pay.Main.pay(\"53\", \"p\", \"d\")")]
    [InlineData("CoolpayPay a b 1", "currentActivity.pay(\"53\", \"p\", \"d\")")]
    [InlineData("OppoPay", "currentActivity.pay(53, \"p\", \"d\")")]
    public void ChannelPaysTheWholeCentsOfATwoDecimalPrice(string channel, string pay)
    {
        // A price of 0.53 becomes 53 whole cents for every channel listed, whether it is passed as
        // a string or a number.
        Assert.Contains("[java] " + pay, Run("channel " + channel, "pay 0.53 p d").Split('\n'));
    }

    [Fact]
    public void PaidAnswerCallsBackOnceAndReportsThePay()
    {
        AndroidJavaObject.payAnswer = "0|order1";
        // Xiaomi pays twice before one frame, so two answers arrive in that frame.
        var log = Run("channel XiaomiPay id key", "pay 6 新手礼包 d", "pay 6 新手礼包 d", "frames 1",
            "channel HuaweiPay a b c d e f g", "pay 6 p d", "frames 1", "channel OppoPay", "pay 6 p d", "frames 1");
        var lines = log.Split('\n');
        // Xiaomi: two answers, one callback; then Huawei and Oppo
        Assert.Equal(3, lines.Count(l => l == "pay result: True"));
        // Each of the two Xiaomi answers reports an event, but only one pay result is logged.
        // Huawei and Oppo report product p.
        Assert.Equal(2, lines.Count(l => l == "[gsa] event pay {money=6, product=新手礼包}"));
        // The order id after the bar in "0|order1" is handed back to the Java side to drop its
        // cached request.
        Assert.Contains("[java] currentActivity.removeCacheRequestId(\"order1\")", lines);
        // For one answer the order is fixed: the answer, the channel's message, the result, then
        // the event.
        Assert.EndsWith("currentActivity answers 0|order1\nOppoPay: 支付成功\npay result: True\n[gsa] event pay {money=6, product=p}\n", log);
        AndroidJavaObject.payAnswer = "-1";
        // A "-1" answer logs a cancel message and False, and reports no event.
        Assert.EndsWith("OppoPay: 支付取消\npay result: False\n", Run("pay 6 p d", "frames 1"));
    }

    [Fact]
    public void HuaweiRestoreGrantsEachProduct()
    {
        Run("channel HuaweiPay a b c d e f g");
        var data = CoinData.Instance;
        // The check measures deltas, so grants from earlier calls don't affect it.
        void Restore(string product, int coins, int hints)
        {
            int coinsBefore = data.currentCoinNum, hintsBefore = data.hintNum;
            TJSDKBase.Instance.OnPayResult("restore|" + product + "|id1");
            Assert.Equal((coins, hints), (data.currentCoinNum - coinsBefore, data.hintNum - hintsBefore));
        }
        // The first grant adds a 20% bonus: 600 * 6 / 5 = 720. The repeat gets the plain 600.
        Restore("600金币", 720, 0);
        Restore("600金币", 600, 0);
        foreach (var coins in new[] { 1080, 3800, 10800, 16000 })
        {
            // Setting FirstPay back to True turns the bonus on again for one grant, for example
            // 1080 * 6 / 5 = 1296.
            PlayerPrefs.SetString("FirstPay", "True");
            Restore(coins + "金币", coins * 6 / 5, 0);
            Restore(coins + "金币", coins, 0);
        }
        Restore("新手礼包", 500, 1);
        Restore("超值礼包", 500, 2);
        Restore("精品礼包", 3000, 5);
        Restore("臻品礼包", 5600, 9);
        Restore("贪吃礼包", 10000, 16);
        // The packs also set the flags checked here as side effects.
        Assert.Equal("True", PlayerPrefs.GetString("GHPack"));
        Assert.All(new[] { "Water5", "Water4", "Water6", "Look9", "Look7", "Look10", "Pack1", "Pack2", "Pack3", "Pack4" },
            key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
        foreach (var (card, days) in new[] { ("三日卡", 3), ("周卡", 7), ("月卡", 30) })
        {
            // Clearing StartTime first means the check on the next lines shows that the card set
            // it afresh to now.
            data.StartTime = default;
            Restore(card, 0, 0);
            Assert.Equal(days, PlayerPrefs.GetInt("VipType"));
            Assert.True(DateTime.Now - data.StartTime < TimeSpan.FromMinutes(1));
        }
    }

    [Fact]
    public void LoginSwitchQuitUseTheChannelsCallsElsePayBases()
    {
        // QihooPay forwards login, switch and quit to Java. DownjoyPay doesn't override them, so
        // the base class logs an error for login and switch and falls back to quitting the app.
        var log = Run("channel QihooPay", "login", "switch", "quit", "channel DownjoyPay a b c", "login", "switch", "quit");
        Assert.Contains("> login\n[java] currentActivity.doSdkLogin()\n> switch\n[java] currentActivity.doSdkSwitchAccount()\n"
            + "> quit\n[java] currentActivity.doSdkQuit()\n", log);
        Assert.EndsWith("> login\nERROR: DownjoyPay: 请重载 OnLoginGame 方法\n> switch\nERROR: DownjoyPay: 请重载 OnSwitchAccount 方法\n"
            + "> quit\n[app] quit\n", log);
    }

    [Fact]
    public void ApplePayAnswersAndLocalPushRun()
    {
        // Apple pay answers False with the product id; a restore answers with an empty id. The
        // push commands print nothing.
        var log = Run("applepay init", "applepay buy id1", "applepay restore", "push 10 hello", "push cancel");
        Assert.Equal("> applepay init\n> applepay buy id1\napple pay result: id1 False\n> applepay restore\napple pay result:  False\n"
            + "> push 10 hello\n> push cancel\n", log);
    }
}
