/*
 * Drives one group entry in the menu list. It finds its child objects by name in Awake, and
 * LevelItemManager then fills it through the setters and toggles its check mark. A click passes
 * the stored index to LevelItemManager.MenuButtonClick only when the entry is unlocked; locked
 * entries ignore clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuItem : MonoBehaviour
{
    bool isUnlock;
    GameObject unlockBG, lockBG, cupSprite;
    Text titleText, starText;

    GameObject lockPanel;
    Text unlockStarText;
    GameObject checkSprite;
    private void Awake()
    {
        // Child names must match the prefab, because a missing one makes Find return null and the
        // member access throw. For an active prefab, Awake runs during Instantiate, before the
        // setters are called.
        unlockBG = transform.Find("BG").gameObject;
        lockBG = transform.Find("BGLock").gameObject;
        cupSprite = transform.Find("CupSprite").gameObject;
        checkSprite = transform.Find("Check").gameObject;
        titleText = transform.Find("Title").GetComponent<Text>();
        starText = transform.Find("StarNum").GetComponent<Text>();

        lockPanel = transform.Find("Lock").gameObject;
        unlockStarText = transform.Find("Lock/StarNum").GetComponent<Text>();
    }
    /// <summary>
    /// Locked entries show BGLock and the lock panel instead of the cup and normal background.
    /// </summary>
    public void SetUnLock(bool isUnlock)
    {
        this.isUnlock = isUnlock;
        cupSprite.SetActive(isUnlock);
        unlockBG.SetActive(isUnlock);
        lockBG.SetActive(!isUnlock);
        lockPanel.SetActive(!isUnlock);
    }
    public void SetSelect(bool select)
    {
        checkSprite.SetActive(select);
    }
    int index, startLevel, endLevel, starNum, totalNum;
    public void SetIndex(int index)
    {
        this.index = index;
    }
    public void SetLevel(int start, int end)
    {
        startLevel = start;
        endLevel = end;
        // Shows the one-based range, such as "11 / 20" for index 1.
        titleText.text = string.Format("{0} / {1}", startLevel, endLevel);
    }
    public void SetStarNum(int star, int total)
    {
        starNum = star;
        totalNum = total;
        starText.text = string.Format("{0} / {1}", starNum, totalNum);
    }
    public void SetUnlockStarNum(int star)
    {
        unlockStarText.text = star.ToString();
    }
    public void Click()
    {
        if (isUnlock)
        {
            Debug.Log("index  " + index);
            LevelItemManager.Instance.MenuButtonClick(index);
        }
        else
        {

        }
    }
}
