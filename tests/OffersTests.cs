/*
 * Tests the offers around play: the lucky wheel with its three ad-paid spins and static
 * countToShowLuckRoll counter, the Christmas pack bought with coins, and the ad icon shown only
 * while ads are on. Buttons are pressed by object and method name, and outcomes are read from the
 * returned log, PlayerPrefs, CoinData and the objects' active state.
 */
using System.Text.RegularExpressions;
using BelviNia.TJAndroid.TJMiniAd;
using UnityEngine;
using Xunit;

public class OffersTests : PlayTest
{
    [Fact]
    public void LuckyWheelGivesThreeSpinsPayingTheNamedReward()
    {
        FinishManager.countToShowLuckRoll = 4;
        var log = Run("prefs CoinNum 100", "scene Game", "frames 2", "click LuckyRoll OpenPanel", "click LuckyRoll OnClick", "frames 60", "click LuckyRoll ClosePanel");
        var roll = GameObject.Find("LuckyRoll").GetComponent<LuckyRoll>();
        Assert.Contains("[gsa] event end_turn", log);
        Assert.Contains("[gsa] event turn {}", log);
        Assert.True(roll.panel.activeSelf);
        Assert.NotEqual(0, GameObject.Find("Wheel").transform.localEulerAngles.z);
        Assert.False(roll.getRewardPanel.activeSelf);
        for (var spin = 1; spin <= 3; spin++)
        {
            int coins = CoinData.Instance.currentCoinNum, hints = CoinData.Instance.hintNum;
            // Each spin gets 500 frames. The reward text's leading number is the amount, and its
            // ending tells coins from hints.
            log = Run("frames 500");
            var text = roll.rewardContext.text;
            var amount = int.Parse(Regex.Match(text, "^恭喜你获得(\\d+)").Groups[1].Value);
            var isCoin = text.EndsWith("金币");
            // A coin sound must appear in the log exactly when the reward is coins.
            Assert.Equal(isCoin, Regex.IsMatch(log, @"\[sound\] \S*Coin"));
            Assert.Equal(coins + (isCoin ? amount : 0), CoinData.Instance.currentCoinNum);
            Assert.Equal(hints + (isCoin ? 0 : amount), CoinData.Instance.hintNum);
            // After spins 1 and 2 the ad button, lucky button and panel stay active; after the
            // third, all three are hidden.
            Assert.Equal((spin < 3, spin < 3, spin < 3), (roll.adButton.activeSelf, roll.luckyButton.activeSelf, roll.panel.activeSelf));
            if (spin < 3)
            {
                Assert.Contains("[gsa] event turn_again_" + spin, Run("click LuckyRoll HideGetRewardPanel", "click LuckyRoll AdClick"));
            }
        }
        Assert.False(roll.startButton.activeSelf);
        // After three spins, returning to Start leaves the counter at 4.
        Run("scene Start");
        Assert.Equal(4, FinishManager.countToShowLuckRoll);
    }

    [Fact]
    public void LuckyWheelWithoutAdsStaysStillAndGivesBackItsTurn()
    {
        FinishManager.countToShowLuckRoll = 8;
        var log = Run("ads off", "scene Game", "frames 2", "click LuckyRoll OpenPanel", "click LuckyRoll OnClick", "frames 500");
        Assert.Contains("showToast(\"暂无广告\")", log);
        // With no ad, the wheel stays at 0 degrees and nothing is paid.
        Assert.Equal(0, GameObject.Find("Wheel").transform.localEulerAngles.z);
        Assert.Equal(0, CoinData.Instance.currentCoinNum + CoinData.Instance.hintNum);
        Run("click LuckyRoll ClosePanel");
        Assert.Null(GameObject.Find("LuckyPanel"));
        Run("scene Start");
        // Without ads the counter drops from 8 to 7 on the next Start, and another Game-to-Start
        // round keeps it at 7.
        Assert.Equal(7, FinishManager.countToShowLuckRoll);
        Run("scene Game", "scene Start");
        Assert.Equal(7, FinishManager.countToShowLuckRoll);
    }

    [Fact]
    public void ChristmasPackSellsForCoinsOnly()
    {
        // 2399 coins is one short: buying at 2500 leaves 100, so the pack costs 2400.
        Run("prefs CoinNum 2399", "scene Start", "frames 2");
        var pack = GameObject.Find("ChristmasPack").GetComponent<TimeLimitPack>();
        Assert.False(pack.timeLimitBtn.activeSelf);
        var log = Run("click ChristmasPack ShowLimit", "click ChristmasPack Buy");
        Assert.Contains("[gsa] event christmas_open", log);
        Assert.Contains("showToast(\"金币不足\")", log);
        Assert.Equal(2399, CoinData.Instance.currentCoinNum);
        Assert.False(PlayerPrefs.GetInt("Water20") == 1 || PlayerPrefs.GetString("HasBuyChristmasPack") == "True" || pack.hasBuyBtn.activeSelf);
        Run("click ChristmasPack Close", "frames 60");
        Assert.False(pack.panel.activeSelf);
        Assert.True(pack != null);

        log = Run("prefs CoinNum 2500", "click ChristmasPack ShowLimit", "click ChristmasPack Buy");
        Assert.Contains("[gsa] event christmas_gift", log);
        Assert.Contains("showToast(\"购买成功\")", log);
        Assert.Equal(100, CoinData.Instance.currentCoinNum);
        // Buying owns and equips water 20, look 11 and pencil 10.
        Assert.Equal(3, PlayerPrefs.GetInt("Water20") + PlayerPrefs.GetInt("Look11") + PlayerPrefs.GetInt("Pencel10"));
        Assert.Equal((20, 11, 10), (LevelData.Instance.waterColorIndex, LevelData.Instance.lookIndex, LevelData.Instance.pencelIndex));
        Assert.Equal("True", PlayerPrefs.GetString("HasBuyChristmasPack"));
        Assert.True(pack.hasBuyBtn.activeSelf);
        Assert.False(pack.buyBtn.activeSelf);
        Run("click ChristmasPack Close", "frames 60");
        // After a purchase, closing destroys the component, while an object named ChristmasPack
        // can still be found.
        Assert.True(pack == null);
        Assert.NotNull(GameObject.Find("ChristmasPack"));
    }

    [Fact]
    public void AdIconShowsOnlyWithAdsAndOpensItsLink()
    {
        var log = Run("ads off", "scene Start", "frames 60");
        var icon = GameObject.Find("ADIcon").GetComponent<TJADICON>();
        var group = icon.GetComponent<CanvasGroup>();
        // With ads off the icon is invisible and does not block raycasts.
        Assert.Equal((0f, false), (group.alpha, group.blocksRaycasts));
        Assert.DoesNotContain("[ads] icon shown", log);

        log = Run("ads on", "frames 40");
        Assert.Contains("[ads] icon shown", log);
        Assert.Same(TJMain.Instance.GetIconData().iconSprite, icon.icon.sprite);
        Assert.Equal((1f, true), (group.alpha, group.blocksRaycasts));
        var scale = icon.transform.localScale.x;
        Run("frames 10");
        // The icon's scale keeps changing across frames.
        Assert.NotEqual(scale, icon.transform.localScale.x);
        Assert.Contains("[app] open https://", Run("click ADIcon OnClick"));
        Run("click ADIcon Close", "frames 1");
        Assert.Null(GameObject.Find("ADIcon"));
    }
}
