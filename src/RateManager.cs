/*
 * Counts restarts in PlayerPrefs and shows the rate panel once, at the first check after at least
 * three restarts. The RateShown flag keeps it from showing again, across sessions too.
 */
using UnityEngine;

public class RateManager : MonoBehaviour
{
    public static RateManager Instance;
    public GameObject ratePanel;

    private void Awake()
    {
        Instance = this;
    }

    public void AddRestartCount()
    {
        PlayerPrefs.SetInt("RestartCount", PlayerPrefs.GetInt("RestartCount", 0) + 1);
    }

    public void CheckShowRate()
    {
        if (PlayerPrefs.GetInt("RestartCount", 0) >= 3 && PlayerPrefs.GetInt("RateShown", 0) == 0)
        {
            ratePanel.SetActive(true);
            PlayerPrefs.SetInt("RateShown", 1);
        }
    }
}
