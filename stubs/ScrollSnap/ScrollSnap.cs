// Stand-in for the ScrollSnap plug-in: pages a horizontal scroll content one cell at a time (jumping, not
// animating) and reports the new page index through onPageChange.
using System;
using UnityEngine;
using UnityEngine.Events;

public class ScrollSnap : MonoBehaviour
{
    [Serializable] public class PageChangedEvent : UnityEvent<int> { }

    public int numberOfItems;
    public PageChangedEvent onPageChange = new PageChangedEvent();
    public RectTransform content { get; set; }
    public int currentPage { get; private set; }
    Vector2 cellSize;

    public void SetCellSize(Vector2 size)
    {
        cellSize = size;
        Layout();
    }

    public void SnapToNext() => GoToPage(currentPage + 1);

    // What a swipe does: the page is clamped to the items; listeners hear only a real change.
    public void GoToPage(int page)
    {
        page = Mathf.Clamp(page, 0, Mathf.Max(0, numberOfItems - 1));
        if (page == currentPage) return;
        currentPage = page;
        Layout();
        onPageChange.Invoke(page);
    }

    void Layout()
    {
        if (content != null) content.anchoredPosition = new Vector2(-currentPage * cellSize.x, content.anchoredPosition.y);
    }
}
