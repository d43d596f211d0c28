/*
 * Shows a timing label at full opacity and fades it out over disappearAnimationDuration seconds
 * while the game is unpaused. It then destroys its own GameObject, so each instance is shown once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(TextMeshPro))]
public class PlayLineTimingText : MonoBehaviour {

    public float disappearAnimationDuration = 1;
    public TextMeshPro text;

    private float elapsedDisappearTime;
    private bool isAnimatingDisappear;

    public void Show () {
        // Only the alpha is reset, so SetColor belongs before Show; a color set afterwards
        // replaces the alpha until the next frame.
        UpdateTextColorAlpha(1);
        elapsedDisappearTime = 0;
        isAnimatingDisappear = true;
    }

    public void SetColor (Color c) {
        text.color = c;
    }

    private void UpdateTextColorAlpha (float alpha) {
        var color = text.color;
        color.a = alpha;
        text.color = color;
    }

    void Update () {
        if (PauseMenu.GameIsPaused) return;
        if (isAnimatingDisappear) {
            if (elapsedDisappearTime >= disappearAnimationDuration) {
                isAnimatingDisappear = false;
                Destroy(gameObject);
            }
            else {
                elapsedDisappearTime += Time.deltaTime;
                UpdateTextColorAlpha(1 - (elapsedDisappearTime / disappearAnimationDuration));
            }
        }
    }
}
