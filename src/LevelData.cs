/*
 * Holds progress for 380 levels. Unlock flags and best star counts are loaded from PlayerPrefs in
 * Awake and written back when SetLevelStar changes them, while appearance choices go straight
 * through PlayerPrefs. SetLevelStar works on currentLevel, which must be set first. Ink and hints
 * come from the current LevelController's metadata.
 */
using System.Collections.Generic;
using BelviNia;
using UnityEngine;
using Water;

public class LevelData : MonoSingleton<LevelData>
{
    public int[] unlockArr = new int[380];
    public int[] starArr = new int[380];
    public int currentLevel;
    public int currentStarNum;
    /// <summary>
    /// Three stars for each of the 380 levels.
    /// </summary>
    public int maxStar = 1140;
    public int[] itemGlassArr = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
    float nextBannerTime;

    public int currentShowLevel
    {
        // A one-based number for display; index 0 shows as 1.
        get { return currentLevel + 1; }
    }

    public int totalStar
    {
        get
        {
            int total = 0;
            for (int i = 0; i < starArr.Length; i++)
            {
                total += starArr[i];
            }
            return total;
        }
    }

    public int waterColorIndex
    {
        get { return PlayerPrefs.GetInt("WaterColorIndex", 0); }
        set { PlayerPrefs.SetInt("WaterColorIndex", value); }
    }

    public int lookIndex
    {
        get { return PlayerPrefs.GetInt("LookIndex", 0); }
        set { PlayerPrefs.SetInt("LookIndex", value); }
    }

    public int pencelIndex
    {
        get { return PlayerPrefs.GetInt("PencelIndex", 0); }
        set { PlayerPrefs.SetInt("PencelIndex", value); }
    }

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < unlockArr.Length; i++)
        {
            // Level 0 defaults to unlocked and every other level to locked.
            unlockArr[i] = PlayerPrefs.GetInt("LevelUnlock" + i, i == 0 ? 1 : 0);
            starArr[i] = PlayerPrefs.GetInt("LevelStar" + i, 0);
        }
    }

    public void SetLevelStar(int n)
    {
        // Only a better result is kept: 3 stars followed by 2 leaves 3.
        if (n > starArr[currentLevel])
        {
            starArr[currentLevel] = n;
            PlayerPrefs.SetInt("LevelStar" + currentLevel, n);
        }
        int next = currentLevel + 1;
        // Indices that are multiples of 10 start a new group of ten and are not unlocked by
        // finishing the level before. For currentLevel 379, next is 380, so this also avoids
        // writing past the array.
        if (next % 10 != 0)
        {
            unlockArr[next] = 1;
            PlayerPrefs.SetInt("LevelUnlock" + next, 1);
        }
        // Group p starts at index 10p and opens once level 10p-1 has a star and total stars reach
        // 24p. Index 10 needs 24 stars, and index 370 needs 888.
        for (int p = 1; p < 38; p++)
        {
            int first = p * 10;
            if (unlockArr[first] == 0 && starArr[first - 1] > 0 && totalStar >= p * 24)
            {
                unlockArr[first] = 1;
                PlayerPrefs.SetInt("LevelUnlock" + first, 1);
            }
        }
    }

    public float GetInk()
    {
        return LevelController.Instance.metadata.data.ink;
    }

    public Metadata.Hint[] GetHint()
    {
        return LevelController.Instance.metadata.data.hints;
    }

    public bool CheckBannerCDTime()
    {
        if (Time.time < nextBannerTime)
        {
            return false;
        }
        // A true result starts a 60-second wait in scaled time, so calls at 10 s and 30 s give
        // true, then false.
        nextBannerTime = Time.time + 60;
        return true;
    }

    public Dictionary<string, string> GetLevelDic()
    {
        // levelNum is the zero-based index, not currentShowLevel.
        return new Dictionary<string, string> { ["levelNum"] = currentLevel.ToString() };
    }
}
