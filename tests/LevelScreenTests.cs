/*
 * Checks the Game scene's level screen: the HUD level number and ink gauge, the hint cooldown
 * mask, the restart, home, escape and level buttons, the countdown text, and the glass's reactions
 * and saved stars. Buttons are pressed by object and method name, and results are read from the
 * log that Run returns, PlayerPrefs and UI fields. The last test round-trips Metadata and Glass
 * data through Serialize and Deserialize without a scene.
 */
using System.Linq;
using Five;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Water;
using Water.Items;
using Xunit;

public class LevelScreenTests : PlayTest
{
    /// <summary>
    /// Looked up anew on each call, because a reload replaces the LevelUI object.
    /// </summary>
    static LevelUIManager UI()
    {
        return GameObject.Find("LevelUI").GetComponent<LevelUIManager>();
    }

    [Fact]
    public void HudShowsTheLevelAndFollowsTheInk()
    {
        LevelData.Instance.currentLevel = 4;
        Run("scene Game", "frames 2");
        var ui = UI();
        // Level index 4 is shown as level 5.
        Assert.Equal("关 卡  5", ui.levelText.text);
        Assert.Equal("100%", ui.inkText.text);
        Assert.Equal(3, LevelData.Instance.currentStarNum);
        // A 5-unit stroke leaves 17% of the ink and cuts the stars from three to one.
        Run("touch -2.5 -1", "frames 1", "move 2.5 -1", "frames 1", "release", "frames 1");
        Assert.Equal(1, ui.ink.value, 2);
        Assert.Equal("17%", ui.inkText.text);
        Assert.Equal(1, ui.inkStars.Count(star => star.gameObject.activeSelf));
        Assert.Equal(1, LevelData.Instance.currentStarNum);
    }

    [Fact]
    public void HintCooldownEmptiesOverFiveSeconds()
    {
        // After 150 frames, half of the 300 that five seconds make at 60 frames a second, the mask
        // is half full; by frame 301 it is hidden.
        Run("scene Game", "frames 2", "click LevelUI ShowHintCD", "frames 150");
        var mask = UI().hintCDMask;
        Assert.True(mask.gameObject.activeSelf);
        Assert.Equal(0.5f, mask.fillAmount, 2);
        Run("frames 151");
        Assert.False(mask.gameObject.activeSelf);
    }

    [Fact]
    public void RestartCountsTheFailureAndTheRatePanelShowsOnceAfterThree()
    {
        // Both counters are static, so they are compared with their values from before the test.
        var checkTime = WaterFactory.checkTime;
        var failCount = WaterFactory.failCount;
        Run("scene Game", "frames 2");
        var ui = UI();
        var log = Run("click LevelUI Restart", "frames 40");
        Assert.Contains("[gsa] levelFail level1\n[gsa] event restart {levelNum=1}", log);
        Assert.Equal(checkTime + 1, WaterFactory.checkTime);
        Assert.Equal(failCount + 1, WaterFactory.failCount);
        Assert.Equal(1, PlayerPrefs.GetInt("RestartCount"));
        // The old manager is destroyed and a new one is found, which shows the scene was reloaded.
        Assert.True(ui == null && UI() != null);
        Run("click LevelUI Restart", "frames 40");
        // The rate panel appears on the third restart only; the second and fourth leave it closed.
        Assert.Null(GameObject.Find("RatePanel"));
        Run("click LevelUI Restart", "frames 40");
        Assert.NotNull(GameObject.Find("RatePanel"));
        Run("click LevelUI Restart", "frames 40");
        Assert.Null(GameObject.Find("RatePanel"));
    }

    [Fact]
    public void HomeAndEscapeOpenTheStart()
    {
        foreach (var command in new[] { "click LevelUI Home", "key Escape" })
        {
            var log = Run("scene Game", "frames 2", command, "frames 40");
            Assert.Contains("[gsa] levelFail level1\n[gsa] event home {levelNum=1}", log);
            Assert.Equal("Start", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void NextAndPreviousLevelOpenTheGameThere()
    {
        Run("scene Game", "frames 2", "click LevelUI NextLevel", "frames 40");
        Assert.Equal("关 卡  2", UI().levelText.text);
        Run("click LevelUI PreLevel", "frames 40");
        Assert.Equal("关 卡  1", UI().levelText.text);
    }

    [Fact]
    public void ShowCountCountsThreeToZero()
    {
        // The count starts at 3 and drops one every 60 frames, reaching 0 after 180.
        Run("scene Game", "frames 2", "click LevelUI ShowCount", "frames 1");
        var count = GameObject.Find("CountText").GetComponent<Text>();
        Assert.Equal("3", count.text);
        Run("frames 60");
        Assert.Equal("2", count.text);
        Run("frames 120");
        Assert.Equal("0", count.text);
    }

    [Fact]
    public void FilledGlassSmilesWithTheEquippedLookAndSavesTheStars()
    {
        // Look index 2 selects sprites numbered 3.
        Run("prefs LookIndex 2", "scene Game", "frames 2");
        var glass = GameObject.Find("Glass").GetComponent<Glass>();
        Assert.Equal("Glass/glass-3", glass.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Look/look_3-03", glass.face.sprite.name);
        SoundManger.Instance.volume = 0.5f;
        // A 3-unit stroke followed by filling gives the smiling face, the smile sound at volume
        // 0.5, the effect, two stars for level 0, and level 1 unlocked.
        var log = Run("touch -1.5 -1", "frames 1", "move 1.5 -1", "frames 1", "release", "click Glass FillWithWater", "frames 2");
        Assert.Equal("Look/look_3-02", glass.face.sprite.name);
        Assert.Contains("[sound] Sound/Smile volume 0.5", log);
        Assert.NotNull(glass.transform.Find("SmileEffect(Clone)"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar0"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlock1"));
    }

    [Fact]
    public void OneDropExcitesAndManualSmileStopsTheSmile()
    {
        Run("scene Game", "frames 2");
        var glass = GameObject.Find("Glass").GetComponent<Glass>();
        GameObject.Find("Spawner").GetComponent<Spawner>().Spawn("drop").transform.position = glass.transform.position;
        Run("frames 1");
        Assert.True(glass.IsExcited && !glass.IsSmiling);
        Run("scene Game", "frames 2");
        glass = GameObject.Find("Glass").GetComponent<Glass>();
        glass.Deserialize("{\"manualSmile\":true}");
        // The empty call must leave manualSmile true, since filling afterwards neither smiles,
        // sounds nor saves a star.
        glass.Deserialize("");
        var log = Run("click Glass FillWithWater", "frames 2");
        Assert.False(glass.IsSmiling);
        Assert.DoesNotContain("Smile", log);
        Assert.Equal(0, LevelData.Instance.starArr[0]);
    }

    [Fact]
    public void MetadataAndGlassDataRoundTrip()
    {
        var go = new GameObject("Data");
        var metadata = go.AddComponent<Metadata>();
        metadata.Deserialize("{\"ink\":4.5,\"hints\":[{\"position\":{\"x\":1,\"y\":2,\"z\":0},\"rotation\":30,\"points\":[{\"x\":-1,\"y\":0.5}]}]}");
        var copy = go.AddComponent<Metadata>();
        copy.Deserialize(metadata.Serialize());
        var hint = copy.data.hints.Single();
        Assert.Equal(4.5f, copy.data.ink);
        Assert.Equal(new Vector3(1, 2, 0), hint.position);
        Assert.Equal(30, hint.rotation);
        Assert.Equal(new Vector2(-1, 0.5f), hint.points.Single());
        var glass = go.AddComponent<Glass>();
        glass.data.manualSmile = true;
        var glassCopy = go.AddComponent<Glass>();
        glassCopy.Deserialize(glass.Serialize());
        Assert.True(glassCopy.data.manualSmile);
    }
}
