/*
 * Tracks the hint tutorial prompts and charges for hints, either from CoinData's hint count or at
 * 100 coins each. Awake makes the latest instance the static one.
 */
using DG.Tweening;
using UnityEngine;

public class HintGuideManager : MonoBehaviour
{
    const int hintPrice = 100;
    public static HintGuideManager Instance;
    public bool isShowGuideHint, isShakeHint, isMoveHint;
    public GameObject guideHint, moveHint;
    public Transform hintButton;

    private void Awake()
    {
        Instance = this;
    }

    public void HideGuideHint()
    {
        isShowGuideHint = false;
        guideHint.SetActive(false);
    }

    public void StopShakeHint()
    {
        isShakeHint = false;
        // The button's tweens are killed first; otherwise a running shake would keep turning it
        // after the reset.
        hintButton.DOKill();
        hintButton.localEulerAngles = Vector3.zero;
    }

    public void HideMoveHint()
    {
        isMoveHint = false;
        moveHint.SetActive(false);
    }

    public bool CanUseHint()
    {
        return CoinData.Instance.hintNum > 0;
    }

    public void UseHintForHint()
    {
        // There is no bound check here; CanUseHint is the matching test.
        CoinData.Instance.hintNum--;
    }

    public bool CanUseCoin()
    {
        return CoinData.Instance.currentCoinNum >= hintPrice;
    }

    public void UseCoinForHint()
    {
        // For example, 250 coins leave 150.
        CoinData.Instance.currentCoinNum -= hintPrice;
    }
}
