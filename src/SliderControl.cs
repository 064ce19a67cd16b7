/*
 * Tweens the slider from its current value to locateValue over 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SliderControl : MonoBehaviour
{
    public Slider slider;
    public float locateValue;

    public void LocateButtonClick()
    {
        DOTween.To(() => slider.value, x => slider.value = x, locateValue, 0.3f);
    }
}
