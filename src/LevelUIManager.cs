/*
 * Drives the in-level HUD. Each frame it turns the ink left, LevelData's budget minus
 * DrawController's used ink, into a slider, a percentage and a 1–3 star rating, and writes the
 * rating to LevelData.currentStarNum. It also runs a hint cooldown overlay and a countdown
 * coroutine. The buttons move to the previous, next or same level, or back to Start. Restart and
 * Home report a level fail through TJGsa first.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Water;
using Five;

public class LevelUIManager : SceneSingleton<LevelUIManager>
{
    public Slider ink;
    public Transform[] inkStars;
    public Text inkText;

    public Text levelText;
    public GameObject countObj;
    public Text countText;
    public GameObject effect;
    static float hintCDTime = 5;
    /// <summary>
    /// Static, so the remaining cooldown carries over when the Game scene reloads.
    /// </summary>
    static float hintCDRestTime;
    public Image hintCDMask;
    public GameObject nextLevel, preLevel;

    bool isBackHome;
    void Start()
    {
        levelText.text = "关 卡  " + LevelData.Instance.currentShowLevel;
        if (LevelData.Instance.CheckBannerCDTime())
        {
            TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.进入关卡界面 });
        }
        RateManager.Instance.CheckShowRate();
    }

    public void ShowHintCD()
    {
        // Restarts the cooldown at 5 seconds, and Update counts it down.
        hintCDRestTime = hintCDTime;
    }
    public void Pay()
    {
    }
    public void PreLevel()
    {
        LevelData.Instance.currentLevel--;
        FadeManager.Instance.JumpScene("Game", 0.5f);
    }
    public void NextLevel()
    {
        LevelData.Instance.currentLevel++;
        FadeManager.Instance.JumpScene("Game", 0.5f);
    }

    /// <summary>
    /// 失败
    /// </summary>
    public void Home()
    {
        TJGsa.LevelFail(new TJGsa.Param
        {
            id = "level" + LevelData.Instance.currentShowLevel.ToString()
        });
        TJGsa.Event(new TJGsa.Param
        {
            id = "home",
            dic = {  { "levelNum", LevelData.Instance.currentShowLevel.ToString()} }
        });

        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start", 0.5f);
    }
    public void Restart()
    {
        WaterFactory.checkTime++;
        WaterFactory.failCount++;

        TJGsa.LevelFail(new TJGsa.Param
        {
            id = "level" + LevelData.Instance.currentShowLevel.ToString()
        });
        TJGsa.Event(new TJGsa.Param
        {
            id = "restart",
            dic = { { "levelNum", LevelData.Instance.currentShowLevel.ToString() } }
        });

        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Game", 0.5f);
        RateManager.Instance.AddRestartCount();
    }
    public IEnumerator ShowCount()
    {
        countObj.SetActive(true);

        // Shows 3, 2, 1 and 0 for one second each, about four seconds in all.
        for (int i = 3; i >= 0; i--)
        {
            countText.text = i.ToString();
            yield return new WaitForSeconds(1);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isBackHome)
        {
            isBackHome = true;
            Home();
        }
        if (hintCDRestTime > 0)
        {
            hintCDRestTime -= Time.deltaTime;
            hintCDMask.gameObject.SetActive(true);
            // The fill shrinks linearly; 2.5 s left of 5 gives 0.5.
            hintCDMask.fillAmount = hintCDRestTime / hintCDTime;
        }
        else
        {
            // Clamps any overshoot below zero and hides the mask.
            hintCDRestTime = 0;
            hintCDMask.gameObject.SetActive(false);
        }

        float inkTotal = LevelData.Instance.GetInk();
        // Max keeps the bar at zero when more ink is used than the budget allows.
        float inkRemaining = Mathf.Max(0, inkTotal - DrawController.Instance.InkUsed);
        ink.maxValue = inkTotal;
        ink.value = inkRemaining;
        // For example, a budget of 200 with 50 used gives 150 / 200, shown as 75%.
        inkText.text = Mathf.RoundToInt(inkRemaining / inkTotal * 100) + "%";
        int inkStar = GetStarReceived();
        LevelData.Instance.currentStarNum = inkStar;
        for (int i = 0; i < inkStars.Length; i++)
        {
            inkStars[i].gameObject.SetActive(i < inkStar);
        }
    }

    public int GetStarReceived()
    {
        float inkTotal = LevelData.Instance.GetInk();
        float inkRemaining = Mathf.Max(0, inkTotal - DrawController.Instance.InkUsed);
        // More than 0.66 remaining gives 3 stars and more than 0.33 gives 2. Exactly 0.66 rates 2,
        // and an empty tank still rates 1.
        if (inkRemaining / inkTotal > 0.66f)
        {
            return 3;
        }
        else if (inkRemaining / inkTotal > 0.33f)
        {
            return 2;
        }
        return 1;
    }
    public void Coin()
    {
    }
    public void CreateEffect(Transform parent)
    {
        SoundManger.Instance.PlaySound("Smile");
        GameObject go = Instantiate(effect, parent);
        go.transform.localPosition = Vector3.zero;
    }
}
