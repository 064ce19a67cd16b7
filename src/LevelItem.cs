/*
 * Shows one level button in the paged picker with its number, lock and earned stars. A click
 * always plays a sound, and only an unlocked button passes its zero-based level to
 * LevelSelectManager.
 */
using UnityEngine;
using UnityEngine.UI;



public class LevelItem : MonoBehaviour
{
    public GameObject guan;
    public Text levelText;
    public GameObject lockSprite;
    public GameObject[] stars;
    int level;
    bool isUnlock;

    public void SetData(int level, bool unlock, int starNum)
    {
        this.level = level;
        // Shows one-based numbers, so level 0 reads "1". A locked button has its label cleared
        // again just below.
        levelText.text = (level + 1).ToString();
        lockSprite.SetActive(!unlock);
        if (!unlock)
        {
            levelText.text = string.Empty;
        }
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starNum);
        }
        guan.SetActive(starNum >= 3);
        isUnlock = unlock;
    }
    public void ButtonClick()
    {
        SoundManger.Instance.PlaySound("Button");
        if (isUnlock)
        {
            LevelSelectManager.Instance.ButtonClick(level);
        }
    }
}
