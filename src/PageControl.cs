using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PageControl : MonoBehaviour
{
    [SerializeField] private Image[] pages;

    [SerializeField] private Color deselectedColor;
    [SerializeField] private Color selectedColor;

    private int _selectedIndex;

    public int numberOfPages
    {
        get
        {
            return pages.Length;
        }
    }

    public int selectedIndex
    {
        get
        {
            return _selectedIndex;
        }
    }

    private void Start()
    {
        // Every dot is reset before page 0 is selected, so no leftover colour remains.
        foreach (Image page in pages)
        {
            page.color = deselectedColor;
        }
        SetActivePage(0);
    }

    /// <summary>
    /// An empty page list is a no-op. Too-large indexes clamp to the last page, so 7 with 5 pages
    /// selects index 4, and negative ones to the first.
    /// </summary>
    public void SetActivePage (int index)
    {
        if (numberOfPages < 1)
        {
            return;
        }

        if (index >= numberOfPages)
        {
            index = numberOfPages - 1;
        }
        if (index < 0)
        {
            index = 0;
        }

        // The previous dot is deselected before the index moves.
        pages[_selectedIndex].color = deselectedColor;
        _selectedIndex = index;
        pages[index].color = selectedColor;
    }


}
