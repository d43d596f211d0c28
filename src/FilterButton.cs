/*
 * Colours a filter button and its direct child texts and images for selected, deselected and
 * disabled states. SetSelected paints normal or deselected colours and, with disabledOnDeselect,
 * makes interactability follow selection; SetEnabled flips interactability and keeps the
 * pre-disable colour so re-enabling can restore it. Asking for the state the button is already in
 * changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FilterButton : MonoBehaviour
{

    [SerializeField] private Color normalColor;
    [SerializeField] private Color deselectedColor;
    [SerializeField] private Color disabledColor;

    [SerializeField] private bool disabledOnDeselect; // If this properites is true, button is disabled when hitting on Deselect

    // Saved by SetEnabled(false); null before that, and once SetSelected has painted the button.
    private Color? beforeDisabledColor;

    public void SetSelected(bool selected)
    {
        // Clearing here means a later SetEnabled(true) keeps the colour painted below instead of
        // an older saved one.
        beforeDisabledColor = null;
        if (disabledOnDeselect)
        {
            Button component = GetComponent<Button>();
            if (component)
            {
                component.interactable = selected;
            }
        }

        if (selected)
        {
            GetComponent<Image>().color = normalColor;
            SetForegroundColor(normalColor);
        }
        else
        {
            GetComponent<Image>().color = deselectedColor;
            SetForegroundColor(deselectedColor);
        }
    }

    public void SetEnabled(bool enabled)
    {
        Button button = GetComponent<Button>();
        if (button)
        {
            // Only an interactable button saves and greys, so a second SetEnabled(false) cannot
            // overwrite the saved colour with disabledColor.
            if (button.interactable && !enabled)
            {
                beforeDisabledColor = GetComponent<Image>().color;

                button.interactable = false;
                GetComponent<Image>().color = disabledColor;
                SetForegroundColor(disabledColor);
            }
            else if (!button.interactable && enabled)
            {
                button.interactable = true;
                // A button made non-interactable some other way keeps the colour it has.
                if (beforeDisabledColor.HasValue)
                {
                    GetComponent<Image>().color = beforeDisabledColor.Value;
                    SetForegroundColor(beforeDisabledColor.Value);
                }
            }
        }
    }

    private void SetForegroundColor (Color color)
    {
        // Only direct children change; one holding both a text and an image gets the colour on
        // each.
        foreach (Transform child in transform)
        {
            if (child.GetComponent<TextMeshProUGUI>() != null)
            {
                child.GetComponent<TextMeshProUGUI>().color = color;
            }
            if (child.GetComponent<Image>() != null)
            {
                child.GetComponent<Image>().color = color;
            }
        }
    }
}
