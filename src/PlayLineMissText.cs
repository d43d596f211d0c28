/*
 * Shows a miss indicator, text over a gradient, that appears at nearly full opacity and fades to
 * transparent over disappearAnimationDuration seconds. Show restarts the fade. Update advances it
 * on each unpaused frame and gives the text and the gradient the same alpha. Hide stops the fade
 * with both fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayLineMissText : MonoBehaviour {
    [SerializeField] private SpriteObject gradient;
    [SerializeField] private TextMeshPro text;
    [SerializeField] private RectTransform containerTransform;

    public float actualHeight {
        get { return containerTransform.sizeDelta.y; }
    }

    public float actualWidth {
        get { return containerTransform.sizeDelta.x; }
    }

    public float disappearAnimationDuration = 1;

    private float elapsedDisappearTime;
    private bool isAnimatingDisappear;

    void Awake () {
        Hide();
        // The gradient is sized to the container's height once, at startup.
        gradient.SetHeight(actualHeight);
    }

    public void Show () {
        AnimateDisappear();
    }

    public void Hide () {
        isAnimatingDisappear = false;
        elapsedDisappearTime = 0;
        UpdateColorAlpha(0);
    }

    void AnimateDisappear () {
        elapsedDisappearTime = 0;
        isAnimatingDisappear = true;
    }

    private void UpdateColorAlpha (float alpha) {
        var color = text.color;
        color.a = alpha;
        text.color = color;
        gradient.SetColor(color);
    }

    void Update () {
        if (PauseMenu.GameIsPaused) return;
        if (isAnimatingDisappear) {
            if (elapsedDisappearTime >= disappearAnimationDuration) {
                isAnimatingDisappear = false;
            }
            else {
                elapsedDisappearTime += Time.deltaTime;
                // Alpha falls linearly; with a duration of 1 and 0.25 seconds elapsed, it is 0.75.
                UpdateColorAlpha(1 - (elapsedDisappearTime / disappearAnimationDuration));
            }
        }
    }
}
