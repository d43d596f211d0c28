/*
 * Switches the attached Slider between usable and disabled by tinting its fill and handle with the
 * matching serialized color and setting the slider's interactable flag to the same state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class PauseMenuSpeedSlider : MonoBehaviour {
    [SerializeField] private Color normalColor;
    [SerializeField] private Color deselectedColor;
    [SerializeField] private Image fill;
    [SerializeField] private Image handle;

    public void SetEnabled (bool enabled) {
        fill.color = enabled ? normalColor : deselectedColor;
        handle.color = enabled ? normalColor : deselectedColor;
        GetComponent<Slider>().interactable = enabled;
    }
}
