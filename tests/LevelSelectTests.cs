/*
 * Exercises the level-select page view, the chapter menu and LevelData.SetLevelStar against saved
 * progress. Progress seeds three stars on level 0 and one on level 1, and unlocks levels 1 and 2.
 * Pages hold ten levels at three stars each, 38 pages in all.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelSelectTests : PlayTest
{
    static readonly string[] Progress = { "prefs LevelStar0 3", "prefs LevelStar1 1", "prefs LevelUnlock1 1", "prefs LevelUnlock2 1" };

    [Fact]
    public void LevelSelectShowsProgressAndTurnsPages()
    {
        Run(Progress);
        var log = Run("scene Level", "frames 30", "dump");
        // Level 0 with three stars shows its crown. Locked level 3 shows no number.
        Assert.Contains("Level_0 { LevelText \"1\", Lock (inactive), Crown, Star1, Star2, Star3 }", log);
        Assert.Contains("Level_1 { LevelText \"2\", Lock (inactive), Crown (inactive), Star1, Star2 (inactive), Star3 (inactive) }", log);
        Assert.Contains("Level_3 { LevelText \"\", Lock, Crown (inactive), Star1 (inactive)", log);
        // 4 / 30 is 3 + 1 stars out of ten levels at three each; 1140 is 38 pages of 30.
        foreach (var line in new[] { "LeftArrow (inactive)", "LevelText \"关卡 1 - 10\"", "StarNum \"4 / 30\"", "TotalStar \"(4 / 1140)\"", "PageNum \"1 / 38\"", "Mask (inactive)" })
        {
            Assert.Contains(line, log);
        }

        // currentPage is zero-based: page 1 shows levels 11 to 20, masked until 24 stars are
        // earned.
        Run("click LevelSelect RightArrow", "frames 30");
        var select = LevelSelectManager.Instance;
        Assert.Equal(1, PlayerPrefs.GetInt("currentPage"));
        Assert.Equal("关卡 11 - 20", select.levelText.text);
        Assert.True(select.mask.activeSelf && select.leftArrow.activeSelf);
        Assert.Equal("需要获得 24 颗星解锁", select.maskHint.text);

        // Dragging from x 600 to 100 turns one page on, to zero-based page 2, shown as 3 / 38.
        Run("touch 600 0", "frames 2", "move 100 0", "frames 2", "release", "frames 30");
        Assert.Equal(2, PlayerPrefs.GetInt("currentPage"));
        Assert.Equal("3 / 38", select.pageNumText.text);

        Run("scene Level", "frames 30");
        Assert.Equal("关卡 21 - 30", LevelSelectManager.Instance.levelText.text);
        // Reloading restores page 2; the offset of -2600 is 1300 per page.
        Assert.Equal(-2600, LevelSelectManager.Instance.pageView.content.localPosition.x);

        // Page 37 is the last, so the right arrow is hidden and pressing it keeps the page.
        Run("prefs currentPage 37", "scene Level", "frames 30", "click LevelSelect RightArrow", "frames 30");
        Assert.Equal(37, PlayerPrefs.GetInt("currentPage"));
        Assert.False(LevelSelectManager.Instance.rightArrow.activeSelf);
    }

    [Fact]
    public void LevelSelectOpensOnlyUnlockedLevels()
    {
        Run(Progress);
        // Locked Level_5 keeps the Level scene open; unlocked Level_1 loads Game at index 1.
        Run("scene Level", "frames 30", "click Level_5 ButtonClick", "frames 40");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Run("click Level_1 ButtonClick", "frames 40");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, LevelData.Instance.currentLevel);
        Assert.Equal("关 卡  2", GameObject.Find("LevelUI").GetComponent<LevelUIManager>().levelText.text);
    }

    [Fact]
    public void EscapeAndHomeGoToStart()
    {
        Run("scene Level", "frames 5", "key Escape", "frames 40");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        Run("scene Menu", "frames 5", "click LevelItemManager Home", "frames 40");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ChapterMenuShowsChaptersAndOpensLevels()
    {
        Run(Progress);
        // Level 10 is unlocked with two stars and page 1 is current, which puts the check on
        // chapter 11-20.
        var log = Run("prefs LevelUnlock10 1", "prefs LevelStar10 2", "prefs currentPage 1", "scene Menu", "frames 30", "dump");
        Assert.Contains("LevelMenu_1-10 { BG, BGLock (inactive), CupSprite, Check (inactive), Title \"1 / 10\", StarNum \"4 / 30\", Lock (inactive) }", log);
        Assert.Contains("LevelMenu_11-20 { BG, BGLock (inactive), CupSprite, Check, Title \"11 / 20\", StarNum \"2 / 30\"", log);
        // Chapter 21-30 is locked and asks for 48 stars. The total of 6 is 4 plus 2.
        Assert.Contains("LevelMenu_21-30 { BG (inactive), BGLock, CupSprite (inactive), Check (inactive), Title \"21 / 30\", StarNum \"0 / 30\", Lock { StarNum \"48\" } }", log);
        Assert.Contains("StarNum \"6 / 1140\"", log);

        var manager = LevelItemManager.Instance;
        Run("click LevelMenu_21-30 Click", "frames 5");
        Assert.False(manager.levelItemView.activeSelf);

        // Opening the first chapter makes page 0 current and moves the check; 3 / 10 counts levels
        // 0 to 2 as unlocked.
        log = Run("click LevelMenu_1-10 Click", "frames 60", "dump");
        Assert.Equal(0, PlayerPrefs.GetInt("currentPage"));
        Assert.Contains("LevelMenu_1-10 { BG, BGLock (inactive), CupSprite, Check,", log);
        Assert.Contains("Level_0 { LevelText \"1\", Lock (inactive), Star1, Star2, Star3 }", log);
        Assert.Contains("Level_3 { LevelText \"\", Lock, Star1 (inactive)", log);
        Assert.Equal("关卡   1 - 10", manager.levelItemParentLevelText.text);
        Assert.Equal("3 / 10", manager.levelItemParentProgressText.text);
        Assert.Equal("4 / 30", manager.levelItemParentMiniStarText.text);

        Run("click Level_3 ButtonClick", "frames 40");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Run("click Level_1 ButtonClick", "frames 40");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, LevelData.Instance.currentLevel);
    }

    [Fact]
    public void SetLevelStarKeepsBestAndUnlocksChaptersAt24Stars()
    {
        var data = LevelData.Instance;
        data.currentLevel = 9;
        data.SetLevelStar(2);
        Assert.Equal(0, data.unlockArr[10]);
        for (data.currentLevel = 0; data.currentLevel < 7; data.currentLevel++)
        {
            data.SetLevelStar(3);
        }
        data.currentLevel = 0;
        // A worse result on level 0 keeps its best of 3.
        data.SetLevelStar(1);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStar0"));
        Assert.Equal(1, data.unlockArr[1]);
        Assert.Equal(0, data.unlockArr[10]);

        data.currentLevel = 7;
        // Stars now total 7 × 3 + 2 + 1 = 24, which unlocks level 10.
        data.SetLevelStar(1);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlock10"));

        // Eight more three-star levels bring the total to 48, yet level 20 is expected to stay
        // locked.
        for (data.currentLevel = 10; data.currentLevel < 18; data.currentLevel++)
        {
            data.SetLevelStar(3);
        }
        Assert.Equal(0, data.unlockArr[20]);
    }
}
