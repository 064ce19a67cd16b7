/*
 * Runs a seven-slot prize wheel that spins after a rewarded ad. A random roll from 0 to 100 is
 * matched against the cumulative bounds in rewardRangeArr to pick a slot. The wheel is then
 * tweened to land inside that slot, and afterwards the matching coins or hints are added to
 * CoinData. isPause blocks new spins and closing while a spin is running. After the third spin the
 * lucky and ad buttons hide and the panel closes itself.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class LuckyRoll : MonoBehaviour
{
    public GameObject panel;
    public Transform rewardPanel;
    private float mDelta = 2, mInitSpeed;
    bool isPause = true;
    public GameObject luckyButton, startButton, adButton;
    public GameObject getRewardPanel;
    public Text rewardContext;
    int rotationTimes;
    public GameObject getRewardPanelSpriteCoin, getRewardPanelSpriteHint;
    public CoinEffect effect;
    /// <summary>
    /// Cumulative percent bounds, where slot i wins for a roll in [arr[i], arr[i + 1]). Slot 0 gets
    /// 30%, slot 3 gets 4% and slot 4 gets 1%.
    /// </summary>
    float[] rewardRangeArr = new float[] { 0, 30, 45, 49, 50, 75, 85, 100 };
    /// <summary>
    /// Indexed the same as rewardTypeArr and rewardTextArr, with seven entries each.
    /// </summary>
    int[] rewardNumArr = new int[] { 25, 100, 250, 3, 50, 150, 1 };
    /// <summary>
    /// 1 金币    2 提示
    /// </summary>
    int[] rewardTypeArr = new int[] { 1, 1, 1, 2, 1, 1, 2 };
    string[] rewardTextArr = new string[] { "25金币", "100金币", "250金币", "3个提示", "50金币", "150金币", "1个提示" };
    bool hasClickLuckRoll;
    void Start()
    {

    }

    void OnDestroy()
    {
        // If the panel is destroyed while the counter is a multiple of 4 and no rewarded spin
        // happened, the counter steps back by one.
        if (FinishManager.countToShowLuckRoll % 4 == 0 && !hasClickLuckRoll)
        {
            FinishManager.countToShowLuckRoll--;
        }
    }

    private void RotateToValue(int index)
    {
        // Each slot spans 360 / 7 ≈ 51.43°. The target is seven full turns (2520°), plus the
        // slot's start, plus 5–46.43° into it, keeping about 5° from each edge. Index 2 lands
        // between 2627.9° and 2669.3°, and the result is negated for the turn direction.
        float targetValue = 2520 + 51.42857f * index + Random.Range(5, 46.42857f);
        targetValue = -targetValue;
        rewardContext.text = "恭喜你获得" + rewardTextArr[index];
        // The angle is added on top of the rotation reset to zero just before, over 6 s.
        rewardPanel.DOBlendableLocalRotateBy(Vector3.forward * (targetValue), 6, RotateMode.WorldAxisAdd).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            isPause = true;
            rotationTimes++;
            startButton.SetActive(false);
            // Counts finished spins; from the third spin on, the lucky and ad buttons stay hidden.
            adButton.SetActive(rotationTimes < 3);
            luckyButton.SetActive(rotationTimes < 3);

            StartCoroutine(ShowGetRewardPanel(index));
        });
    }

    IEnumerator ShowGetRewardPanel(int index)
    {
        yield return new WaitForSeconds(0.5f);
        getRewardPanelSpriteCoin.SetActive(rewardTypeArr[index] == 1);
        getRewardPanelSpriteHint.SetActive(rewardTypeArr[index] == 2);
        getRewardPanel.SetActive(true);
        if (rewardTypeArr[index] == 1)
        {
            // Coins are added only after the 0.3 s and 0.8 s effect delays, while hints are added
            // at once.
            yield return new WaitForSeconds(0.3f);
            effect.PlayEffect();
            yield return new WaitForSeconds(0.8f);
            CoinData.Instance.currentCoinNum += rewardNumArr[index];
        }
        else if (rewardTypeArr[index] == 2)
        {
            CoinData.Instance.hintNum += rewardNumArr[index];
        }
        if (rotationTimes >= 3)
        {
            ClosePanel();
        }
    }
    public void HideGetRewardPanel()
    {
        getRewardPanel.SetActive(false);
    }
    public void OpenPanel()
    {
        TJGsa.Event(new TJGsa.Param
        {
            id = "end_turn"
        });
        panel.SetActive(true);
    }
    public void ClosePanel()
    {
        // Closing is ignored while a spin is running.
        if (isPause)
            panel.SetActive(false);
    }
    public void OnClick()
    {
        if (isPause)
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                  {
                          hasClickLuckRoll = true;
                          FinishManager.countToShowLuckRoll_huawei = 0;
                          TJGsa.Event(new TJGsa.Param
                          {
                              id = "turn"
                          });
                          // Resetting to zero makes the fixed target angle land on the chosen slot
                          // every time.
                          rewardPanel.localEulerAngles = Vector3.zero;

                          float value = Random.Range(0f, 100f);
                          for (int i = 0; i < rewardRangeArr.Length - 1; i++)
                          {
                              if (value >= rewardRangeArr[i] && value < rewardRangeArr[i + 1])
                              {
                                  RotateToValue(i);
                              }
                          }
                          // isPause is cleared only inside the ad's reward callback, so a spin
                          // starts only when the reward is granted.
                          isPause = false;

                  });
            param.cbi.Add(TJ.DevKit.EventType.没有广告, () => { TJSDKBase.Instance.ShowToast("暂无广告"); });
            TJAds.ShowReward(param);
        }
    }

    public void AdClick()
    {
        if (isPause)
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
            {
                TJGsa.Event(new TJGsa.Param
                {
                    id = "turn_again_" + rotationTimes
                });
                rewardPanel.localEulerAngles = Vector3.zero;

                float value = Random.Range(0f, 100f);
                for (int i = 0; i < rewardRangeArr.Length - 1; i++)
                {
                    if (value >= rewardRangeArr[i] && value < rewardRangeArr[i + 1])
                    {
                        RotateToValue(i);
                    }
                }
                isPause = false;
            });
            param.cbi.Add(TJ.DevKit.EventType.没有广告, () => { TJSDKBase.Instance.ShowToast("暂无广告"); });
            TJAds.ShowReward(param);
        }

    }
}
