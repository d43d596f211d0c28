/*
 * Shows one combo number with two animations that Update runs over time and freezes while
 * PauseMenu.GameIsPaused is set. SetScore restarts a pop: the font starts enlarged and shrinks
 * back to its normal size. AnimateRemoval turns the text red and moves it one unit along z. Update
 * then fades it out and slides it down by its own height before destroying the object. Start
 * records the font size and local y that both animations use as their base values.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshPro))]
public class ComboCounterText : MonoBehaviour
{
    public TextMeshPro text;

    public float incrementionAnimationDuration = .1f;
    public float disappearAnimationDuration = 1f;
    public float incrementaionSizeIncreasePercentage = 50f;

    private float elapsedIncrementTime = 0f;
    private float elapsedDisappearTime = 0f;
    private float originalFontSize = 0f;
    private float sizeIncreaseScale = 0f;
    private float originalY = 0f;

    private bool isAnimatingIncrement = false;
    private bool isAnimatingDisappear = false;

    private void Awake()
    {
        if (text == null)
        {
            text = GetComponent<TextMeshPro>();
        }
        // Turns the percentage into a fraction, so 50 becomes 0.5. Later changes to the percentage
        // are not picked up.
        sizeIncreaseScale = incrementaionSizeIncreasePercentage / 100;
    }

    private void Start()
    {
        originalY = transform.localPosition.y;
        originalFontSize = text.fontSize;
    }

    public void AnimateRemoval()
    {
        Vector3 newPosition = transform.localPosition;
        newPosition.z++;
        transform.localPosition = newPosition;

        text.color = Color.red;

        isAnimatingDisappear = true;
    }

    public void SetScore(int amount)
    {
        elapsedIncrementTime = 0f;
        this.isAnimatingIncrement = true;
        text.text = amount.ToString();
    }

    private void Update()
    {
        if (PauseMenu.GameIsPaused) return;

        if (isAnimatingDisappear)
        {
            if (elapsedDisappearTime >= disappearAnimationDuration)
            {
                isAnimatingDisappear = false;
                Destroy(gameObject);
                return;
            }
            elapsedDisappearTime += Time.deltaTime;
            // Alpha falls from 1 to 0, and the text slides down by its height. For example, 0.5 s
            // into a 1 s removal gives alpha 0.5 and a position half its height below originalY.
            UpdateTextColorAlpha(1f - (elapsedDisappearTime / disappearAnimationDuration));
            UpdateYPosition(originalY - (text.bounds.size.y * (elapsedDisappearTime / disappearAnimationDuration)));
        }
        
        // Both animations can run in the same frame. This return only skips the rest of Update
        // after the pop ends.
        if (isAnimatingIncrement)
        {
            elapsedIncrementTime += Time.deltaTime;
            if (elapsedIncrementTime >= incrementionAnimationDuration)
            {
                // Setting the size back explicitly keeps the text from being left slightly
                // enlarged on the last frame.
                text.fontSize = originalFontSize;
                isAnimatingIncrement = false;
                return;
            }
            UpdateFontFromCurrentAnimationState();
        }
    }

    private void UpdateTextColorAlpha(float alpha)
    {
        Color color = text.color;
        color.a = alpha;
        text.color = color;
    }

    private void UpdateYPosition(float y)
    {
        Vector3 transformLocalPosition = gameObject.transform.localPosition;
        transformLocalPosition.y = y;
        gameObject.transform.localPosition = transformLocalPosition;
    }

    private void UpdateFontFromCurrentAnimationState()
    {
        float maxFontSize = originalFontSize * (1 + sizeIncreaseScale);
        float sizeDelta = originalFontSize * sizeIncreaseScale;
        // Size drops linearly from the maximum to the original. With an original size of 10 and
        // 50%, the maximum is 15 and the change is 5. At 0.05 s of 0.1 s this gives 15 − 5 × 0.5 =
        // 12.5.
        float fontSizeForCurrentTimeDelta = maxFontSize - (sizeDelta * (elapsedIncrementTime / incrementionAnimationDuration));
        text.fontSize = fontSizeForCurrentTimeDelta;
    }
}
