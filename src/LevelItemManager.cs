/*
 * Builds a level-select screen of 38 menu entries that together cover 380 levels in groups of ten.
 * Opening an entry fills a second panel with that group's level icons. The selected entry index is
 * stored in PlayerPrefs under "currentPage", the same key LevelSelectManager reads, so the choice
 * survives scene reloads. Star counts and unlock flags come from LevelData.Instance arrays indexed
 * by zero-based level. LevelMenuItem calls MenuButtonClick. LevelButtonClick stores a level and
 * loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelItemManager : MonoBehaviour
{
    public Transform levelMenuParent, levelItemParent;
    public GameObject levelMenuPre, levelItemPre;
    public RectTransform levelMenuContent, levelItemContent;
    public GameObject levelItemView;
    public static LevelItemManager Instance;
    public Text starNumText;
    int menuNum;

    public int curPage
    {
        get { return PlayerPrefs.GetInt("currentPage", 0); }
        set { PlayerPrefs.SetInt("currentPage", value); }
    }
    /// <summary>
    /// Set on the first Escape press and never cleared, so later presses during the fade do not
    /// call Home again.
    /// </summary>
    bool isBackHome;

    private void Awake()
    {
        Instance = this;    
    }
    public SliderControl slider;
    void Start()
    {
        InitLevel();
        SetSliderValue(curPage);
        slider.LocateButtonClick();
        if (LevelData.Instance.CheckBannerCDTime())
        {
            TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.进入关卡界面 });
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isBackHome)
        {
            isBackHome = true;
            Home();
        }
    }

    public void Home()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start", 0.5f);
    }

    void SetSliderValue(int index)
    {
        // Rounds the index down to an even number and divides by 37, since CeilToInt(38 / 2f * 2)
        // is 38 and one is subtracted. For example, index 5 gives 4 / 37 ≈ 0.108.
        float value = (float)(index - (index % 2)) / (Mathf.CeilToInt(38 / 2f * 2) - 1);
        slider.locateValue = value;
    }
    void InitLevel()
    {
        // The header shows the stars earned across every level against maxStar.
        int starTotal = LevelData.Instance.maxStar;
        int currentStar = 0;
        for (int i = 0; i < LevelData.Instance.starArr.Length; i++)
        {
            currentStar += LevelData.Instance.starArr[i];
        }
        starNumText.text = currentStar + " / " + starTotal;
        levelItemParentStarText.text = currentStar + " / " + starTotal;
        menuNum = 38;
        levelMenuItems = new LevelMenuItem[menuNum];
        for (int i = 0; i < menuNum; i++)
        {
            Transform menu = Instantiate(levelMenuPre, levelMenuParent).transform;
            // The expression only drops below 10 once (i + 1) * 10 exceeds 380. For i from 0 to 37
            // it is always 10.
            int levelNum = ((i + 1) * 10) <= 380 ? 10 : (380 - i * 10);

            menu.name = "LevelMenu_" + (i * 10 + 1) + "-" + (i * 10 + levelNum);
            levelMenuItems[i] = menu.GetComponent<LevelMenuItem>();
            levelMenuItems[i].SetIndex(i);
            levelMenuItems[i].SetLevel(i * 10 + 1, i * 10 + levelNum);
            // A group counts as unlocked when its first level's flag is 1.
            levelMenuItems[i].SetUnLock(LevelData.Instance.unlockArr[i * 10] == 1);

            int currentStarNum = 0;
            for (int k = i * 10; k < i * 10 + levelNum; k++)
            {
                currentStarNum += LevelData.Instance.starArr[k];
            }
            levelMenuItems[i].SetStarNum(currentStarNum, levelNum * 3);
            // The lock shows 24 stars per preceding group, so group 3 shows 72.
            levelMenuItems[i].SetUnlockStarNum(i * 24);
            levelMenuItems[i].SetSelect(i == curPage);
        }
        // Sizes the scroll content at 1000 units per child currently under levelMenuContent.
        float h = levelMenuContent.transform.childCount * 1000f;
        levelMenuContent.sizeDelta = new Vector2(levelMenuContent.sizeDelta.x, h);
    }
    LevelMenuItem[] levelMenuItems;

    public void MenuButtonClick(int index)
    {
        // Only the check marks depend on a change of selection. Everything below runs on every
        // click, so clicking the current group rebuilds its panel.
        if (curPage != index)
        {
            Debug.Log("curpage  " + curPage + "levelmenulength   " + levelMenuItems.Length + "index    " + index);
            levelMenuItems[curPage].SetSelect(false);
            levelMenuItems[index].SetSelect(true);
        }
        curPage = index;
        SetSliderValue(curPage);
        ShowLevelItem(true);
        int levelNum = ((index + 1) * 10) <= 380 ? 10 : (380 - index * 10);
        int starTotalNum = levelNum * 3;
        int currentStarNum = 0;
        int unlockLevelNum = 0;
        for (int i = index * 10; i < index * 10 + levelNum; i++)
        {
            currentStarNum += LevelData.Instance.starArr[i];
            // Counts flagged levels for the progress bar. For example, 4 of 10 gives a fill target
            // of 0.4.
            if (LevelData.Instance.unlockArr[i] == 1)
            {
                unlockLevelNum++;
            }
        }
        levelItemParentMiniStarText.text = currentStarNum + " / " + starTotalNum;
        levelItemParentLevelText.text = "关卡   " + (index * 10 + 1) + " - " + (index * 10 + levelNum);
        levelItemParentProgressText.text = unlockLevelNum + " / " + levelNum;
        // Reset to zero so the bar always animates from empty to its target over 0.8 s.
        levelItemParentProgressImage.fillAmount = 0;
        DOTween.To(() => levelItemParentProgressImage.fillAmount, x => levelItemParentProgressImage.fillAmount = x, (float)unlockLevelNum / levelNum, 0.8f).SetEase(Ease.OutCirc);

        for (int i = 0; i < levelNum; i++)
        {
            int level = index * 10 + i;
            Transform levelItem = Instantiate(levelItemPre, levelItemParent).transform;
            CanvasGroup cg = levelItem.GetComponent<CanvasGroup>();
            cg.alpha = 0;
            // Staggers each fade by 0.08 s per icon, so the tenth icon starts after 0.72 s.
            DOTween.To(() => cg.alpha, x => cg.alpha = x, 1, 0.2f).SetDelay(0.08f * i).SetEase(Ease.InOutSine);
            levelItem.name = "Level_" + level;
            levelItem.GetComponent<LevelIconItem>().SetLevel(level);
            // An icon opens if its flag is set or it already has stars, so a starred level shows
            // as open even with a flag of 0.
            levelItem.GetComponent<LevelIconItem>().SetUnLock(LevelData.Instance.unlockArr[level] == 1 || LevelData.Instance.starArr[level] > 0);
            levelItem.GetComponent<LevelIconItem>().SetStarNum(LevelData.Instance.starArr[level]);
        }
    }
    public GameObject levelItemParentView;
    public Text levelItemParentStarText, levelItemParentMiniStarText, levelItemParentLevelText, levelItemParentProgressText;
    public Image levelItemParentProgressImage;

    public void ShowLevelItem(bool isShow)
    {
        levelItemView.SetActive(isShow);
        // Hiding destroys every icon so the next group starts from an empty parent. Destroy takes
        // effect at the end of the frame, so childCount stays steady during the loop.
        if (!isShow)
        {
            for (int i = 0; i < levelItemParent.childCount; i++)
            {
                Destroy(levelItemParent.GetChild(i).gameObject);
            }
        }
        else
        {
        }

    }
    public void LevelButtonClick(int level)
    {
        // Stores the zero-based level, the same value the icon was given.
        LevelData.Instance.currentLevel = level;
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Game", 0.5f);
    }
}
