/*
 * Builds a horizontally paged level picker of 38 pages of level buttons, with one indicator dot
 * per page. The current page is kept in PlayerPrefs "currentPage", shared with LevelItemManager.
 * Each page change, whether from the arrows or from OnPageChange, goes through FreshPanel, which
 * updates the arrows, range label, star count, dot marker and lock mask. An unlocked LevelItem
 * calls ButtonClick, which records the level and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using Five;

public class LevelSelectManager : SceneSingleton<LevelSelectManager>
{
    public Transform levelContentParent;
    public GameObject levelContentPre;
    public GameObject levelItemPre;
    int pageNum;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public Text levelText;
    public Text starNumText;
    public PageView pageView;
    public GameObject dotPre;
    public Transform dotParent;
    public Transform dotMove;
    public GameObject empty;
    public GameObject mask;
    public CanvasGroup maskCavas;
    public Text maskHint;
    public Text totalStarHint;
    public Text pageNumText;
    List<Transform> dotList = new List<Transform>();

    public int curPage
    {
        get { return PlayerPrefs.GetInt("currentPage", 0); }
        set { PlayerPrefs.SetInt("currentPage", value); }
    }

    void Start()
    {
        InitLevel();
    }
    bool isBackHome;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isBackHome)
        {
            isBackHome = true;
            BackButtonClick();
        }
    }

    void InitLevel()
    {
        pageNum = 38;
        for (int i = 0; i < pageNum; i++)
        {
            Transform contentTran = Instantiate(levelContentPre, levelContentParent).transform;
            // Page i sits at x = 1300 × i, so page 2 is at 2600.
            contentTran.localPosition = i * Vector3.right * 1300;
            int levelNum = ((i + 1) * 10) <= 380 ? 10 : (380 - i * 10);
            contentTran.name = "Levels_" + (i * 10 + 1) + "-" + (i * 10 + levelNum);

            for (int j = 0; j < levelNum; j++)
            {
                int level = i * 10 + j;
                // The empty prefab is added before the tenth button, so that button becomes the
                // page's eleventh child.
                if (j == 9)
                {
                    Instantiate(empty, contentTran);
                }
                Transform levelItem = Instantiate(levelItemPre, contentTran).transform;

                levelItem.name = "Level_" + level;
                levelItem.GetComponent<LevelItem>().SetData(level, LevelData.Instance.unlockArr[level] == 1, LevelData.Instance.starArr[level]);
            }
            GameObject d = Instantiate(dotPre, dotParent);
            dotList.Add(d.transform);
        }
        // Wait yields one frame before reading dot positions, then yields another before paging.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return 0;
        // A duration of 0 snaps the marker to the saved page's dot. FreshPanel then tweens it to
        // the same spot over 0.3 s.
        dotMove.DOLocalMoveX(dotList[curPage].localPosition.x, 0);
        pageNumText.text = (curPage + 1) + " / " + pageNum;
        FreshPanel();
        yield return 0;
        pageView.pageTo(curPage);
    }

    void FreshPanel()
    {

        leftArrow.SetActive(curPage == 0 ? false : true);
        rightArrow.SetActive(curPage < pageNum - 1 ? true : false);
        int currentLevelStart = curPage * 10 + 1;
        // Caps the last level at 380. For page 3 this gives levels 31–40 and 30 possible stars.
        int currentLevelEnd = ((curPage + 1) * 10) <= 380 ? ((curPage + 1) * 10) : 380;
        levelText.text = "关卡 " + currentLevelStart + " - " + currentLevelEnd;
        int currentStarTotal = (currentLevelEnd - currentLevelStart + 1) * 3;

        int starNum = 0;
        // Shown levels are one-based, so starArr is read from start − 1 to end − 1.
        for (int i = currentLevelStart - 1; i < currentLevelEnd; i++)
        {
            starNum += LevelData.Instance.starArr[i];
        }
        starNumText.text = starNum + " / " + currentStarTotal;

        dotMove.DOLocalMoveX(dotList[curPage].localPosition.x, 0.3f).SetEase(Ease.OutCirc);
        pageNumText.text = (curPage + 1) + " / " + pageNum;
        totalStarHint.text = string.Format("({0} / {1})", LevelData.Instance.totalStar, LevelData.Instance.maxStar);
        // A page is locked when its first level's flag is 0. The hint asks for 24 stars per page
        // index, so page 5 needs 120.
        if (LevelData.Instance.unlockArr[curPage * 10] == 0)
        {
            mask.SetActive(true);
            DOTween.To(() => maskCavas.alpha, x => maskCavas.alpha = x, 1, 0.3f);
            maskHint.text = string.Format("需要获得 {0} 颗星解锁", curPage * 24);
        }
        else
        {
            // The mask is disabled only after fading to zero, so it stays visible during the fade.
            DOTween.To(() => maskCavas.alpha, x => maskCavas.alpha = x, 0, 0.3f).OnComplete(() =>
             {
                 mask.SetActive(false);
             });
        }
    }


    public void MaskBtnClick()
    {
    }

    public void LeftArrow()
    {
        SoundManger.Instance.PlaySound("Button");
        // Keeps curPage within 0..pageNum − 1. The sound still plays at an edge.
        if (curPage > 0)
        {
            curPage--;
            pageView.pageTo(curPage);

            FreshPanel();
        }
    }
    public void RightArrow()
    {
        SoundManger.Instance.PlaySound("Button");
        if (curPage < pageNum - 1)
        {
            curPage++;
            pageView.pageTo(curPage);
            FreshPanel();
        }
    }
    public void OnPageChange(int curPage, int prePage)
    {
        // The parameter shadows the property, so this. is needed to write the stored value.
        this.curPage = curPage;
        FreshPanel();
    }

    public void BackButtonClick()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start", 0.5f);
    }
    public void ButtonClick(int level)
    {
        LevelData.Instance.currentLevel = level;
        FadeManager.Instance.JumpScene("Game", 0.5f);
    }
}
