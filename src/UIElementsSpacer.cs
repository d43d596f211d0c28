/*
 * Lays out elements in a row or column with the same size and equal gaps, filling this
 * RectTransform's width or height.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class UIElementsSpacer : MonoBehaviour
{
    public enum SpacingType
    {
        Height,
        Width
    }
    
    [SerializeField] SpacingType type = SpacingType.Width;
    [SerializeField] private RectTransform[] elements;
    public float elementSize;
    public bool generateSpacing;

    private void LayoutViews()
    {
        // The gap is the leftover space divided by the number of gaps between elements; for
        // example, width 500 with three elements of 100 gives 200 / 2 = 100. Max(1, ...) avoids
        // dividing by zero for one or zero elements.
        var spacing = (TotalSizeForCurrentType() - (elementSize * elements.Length)) / Mathf.Max(1, elements.Length - 1);

        for (var i = 0; i < elements.Length; i++)
        {
            var element = elements[i];
            var elementOffset = elementSize * i + spacing * i;
            PrivariaLogger.Log(elementOffset);
            // Offsets are measured from the left edge for Width and from the top edge for Height.
            element.SetInsetAndSizeFromParentEdge(EdgeForCurrentType(), elementOffset, elementSize);
        }
    }

    private float TotalSizeForCurrentType()
    {
        Rect rect = GetComponent<RectTransform>().rect;
        
        if (type == SpacingType.Width)
        {
            return rect.width;
        }

        return rect.height;
    }


    private RectTransform.Edge EdgeForCurrentType()
    {
        if (type == SpacingType.Width)
        {
            return RectTransform.Edge.Left;
        }

        return RectTransform.Edge.Top;
    }
}
