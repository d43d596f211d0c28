/*
 * Two-handle range control built from a pair of InteractableSliders whose value guards keep the
 * min handle at or below the max handle. Start hooks up the guards and change listeners, and
 * OnDestroy removes them; each handle change redraws the fill between the handles and raises
 * onValueChanged with both rounded values.
 */
using UnityEngine;

/// <summary>
/// Slider with 2 handles.
/// </summary>
public class RangeSlider : MonoBehaviour
{
    [System.Serializable]
    public class OnValueChanged : UnityEngine.Events.UnityEvent<int, int> { }
    
    [SerializeField] private InteractableSlider minSlider;
    [SerializeField] private InteractableSlider maxSlider;
    [SerializeField] private RectTransform slideArea;
    [SerializeField] private RectTransform fillRect;

    /// <summary>
    /// Invoked with (min, max) as integers after either slider changes.
    /// </summary>
    public OnValueChanged onValueChanged;

    public int minValue
    {
        get
        {
            return minSlider.intValue;
        }
    }
    
    public int maxValue
    {
        get
        {
            return maxSlider.intValue;
        }
    }

    private void Start()
    {
        minSlider.shouldSetValue += ShouldSetMinValue;
        maxSlider.shouldSetValue += ShouldSetMaxValue;

        minSlider.onValueChanged.AddListener(OnMinValueChanged);
        maxSlider.onValueChanged.AddListener(OnMaxValueChanged);
        UpdateFillRect();
    }
    
    /// <summary>
    /// Set value for the min and max sliders
    /// </summary>
    public void SetValue(int min, int max) 
    {
        if ((min <= max) && (max >= min))
        {
            // Min is assigned first, so its guard compares against the old max: moving from 2..3
            // to 5..8 rejects min 5 because 5 > 3, then max becomes 8, leaving 2..8.
            minSlider.value = min;
            maxSlider.value = max;
            UpdateFillRect();
        }
    }

    public void OnMaxValueChanged(float value)
    {
        UpdateFillRect();
        InvokeValueChangedEventIfNeeded();
    }
    
    public void OnMinValueChanged(float value)
    {
        UpdateFillRect();
        InvokeValueChangedEventIfNeeded();
    }

    private void UpdateFillRect()
    {
        float width = slideArea.rect.width;

        // Fill runs from the min handle's left anchor to the max handle's right anchor; with width
        // 200 and anchors 0.25 and 0.75, SetLeft and SetRight each get 50.
        fillRect.SetLeft(width * minSlider.handleRect.anchorMin.x);
        fillRect.SetRight(width * (1f - maxSlider.handleRect.anchorMax.x));
    }
    
    private void InvokeValueChangedEventIfNeeded()
    {
        if (onValueChanged != null)
        {
            onValueChanged.Invoke(minSlider.intValue, maxSlider.intValue);
        }
    }

    private bool ShouldSetMinValue(float value)
    {
        return Mathf.RoundToInt(value) <= maxSlider.intValue;
    }

    private bool ShouldSetMaxValue(float value)
    {
        return Mathf.RoundToInt(value) >= minSlider.intValue;
    }
    
    private void OnDestroy()
    {
        minSlider.shouldSetValue -= ShouldSetMinValue;
        maxSlider.shouldSetValue -= ShouldSetMaxValue;
        minSlider.onValueChanged.RemoveListener(OnMinValueChanged);
        maxSlider.onValueChanged.RemoveListener(OnMaxValueChanged);
    }
}
