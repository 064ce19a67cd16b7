/*
 * Shows one level's number, lock and stars in the level grid, and passes clicks on unlocked levels
 * to LevelItemManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIconItem : MonoBehaviour
{
    public Text levelText;
    public GameObject lockSprite;
    public GameObject[] stars;
    int level;
    bool isUnlock;

    public void SetLevel(int level)
    {
        this.level = level;
        // Displays one-based, so index 9 shows 10.
        levelText.text = (level + 1).ToString();
    }

    public void SetUnLock(bool unlock)
    {
        isUnlock = unlock;
        lockSprite.SetActive(!unlock);
        // The cleared text only stays if SetLevel ran first; a later SetLevel writes the number
        // back.
        if (!unlock)
        {
            levelText.text = string.Empty;
        }
    }

    public void SetStarNum(int starNum)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starNum);
        }
    }

    public void ButtonClick()
    {
        if (isUnlock)
        {
            LevelItemManager.Instance.LevelButtonClick(level);
        }
    }
}
