/*
 * Turns horizontal mouse drags into page changes. A release more than 50 pixels from the press
 * moves one page, tweens the content and tells LevelSelectManager.
 */
using DG.Tweening;
using UnityEngine;

public class PageView : MonoBehaviour
{
    public Transform content;
    int currentPage;
    float downX;

    public void pageTo(int index)
    {
        currentPage = index;
        // Each page is 1300 units wide, so page 2 moves content to x -2600 over 0.3 seconds.
        content.DOLocalMoveX(-index * 1300, 0.3f);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            downX = Input.mousePosition.x;
        }
        if (Input.GetMouseButtonUp(0))
        {
            float dx = Input.mousePosition.x - downX;
            if (Mathf.Abs(dx) > 50)
            {
                int prePage = currentPage;
                // Dragging left (negative dx) goes forward. From page 0, a right drag clamps to 0,
                // so nothing changes and nothing is reported.
                int page = Mathf.Clamp(currentPage + (dx < 0 ? 1 : -1), 0, content.childCount - 1);
                if (page != prePage)
                {
                    pageTo(page);
                    LevelSelectManager.Instance.OnPageChange(page, prePage);
                }
            }
        }
    }
}
