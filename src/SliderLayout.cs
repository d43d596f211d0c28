/*
 * Sizes a horizontal strip of pages so each page is as wide as the parent. It checks every frame
 * and redoes the layout only when the rounded parent width changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderLayout : MonoBehaviour
{
    [SerializeField] private bool scaleHeight = true;
    [SerializeField] private bool scaleWidth = true;
    [SerializeField] private ScrollSnap scrollSnap;
    [SerializeField] private LayoutElement[] elements;

    /// <summary>
    /// Starts at 0, so the first check runs a layout unless the parent width rounds to 0.
    /// </summary>
    private float previousWidth;

    private float parentWidth
    {
        get
        {
            return transform.parent.GetComponent<RectTransform>().rect.width;
        }
    }

    private bool needsSizeUpdate
    {
        get
        {
            return Mathf.RoundToInt(previousWidth) != Mathf.Round(parentWidth);
        }
    }

    private void Start()
    {
        UpdateSizeIfNeeded();
    }

    private void Update()
    {
        UpdateSizeIfNeeded();
    }

    private void UpdateSizeIfNeeded()
    {
        if (!needsSizeUpdate)
        {
            return;
        }

        float parentWidth = this.parentWidth;

        if (scrollSnap != null)
        {
            scrollSnap.numberOfItems = elements.Length;
            scrollSnap.SetCellSize(new Vector2(parentWidth, 0));
        }

        foreach (var element in elements)
        {
            element.preferredWidth = parentWidth;
        }

        // Strip width is page count times parent width; for example, 3 pages at 400 give 1200.
        GetComponent<RectTransform>().sizeDelta = new Vector2(parentWidth * elements.Length, 0);

        previousWidth = parentWidth;
    }
}
