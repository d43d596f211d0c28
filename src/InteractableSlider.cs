/*
 * Slider that asks an optional callback before each value change and drops the change when it
 * returns false; the callback sees the value already rounded when wholeNumbers is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractableSlider : Slider
{
    public delegate bool ShouldSetValue(float value);

    public ShouldSetValue shouldSetValue;

    public int intValue
    {
        get
        {
            return Mathf.RoundToInt(value);
        }
    }

    protected override void Set(float input, bool sendCallback)
    {
        float newValue = input;

        if (wholeNumbers)
        {
            newValue = Mathf.Round(newValue);
        }

        if (shouldSetValue != null && shouldSetValue(newValue) == false)
        {
            return;
        }

        base.Set(input, sendCallback);
    }


}
