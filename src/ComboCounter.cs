/*
 * Shows a single combo score made of a static combo label and a score text. SetScore creates the
 * score text from the prefab under this object the first time it is needed, shows it with the
 * label, and passes the score on. AnimateRemoval hides the label and starts the score text's exit
 * animation. Reset hides or destroys the children.
 */
using UnityEngine;
using TMPro;

public class ComboCounter : MonoBehaviour
{
    [SerializeField]
    private ComboCounterText counterPrefab;
    [SerializeField]
    private TextMeshPro comboText;

    [SerializeField]
    private RectTransform containerTransform;

    private ComboCounterText countText;

    public float actualWidth
    {
        get
        {
            return containerTransform.sizeDelta.x;
        }
    }

    public float actualHeight
    {
        get
        {
            return containerTransform.sizeDelta.y;
        }
    }

    private void Awake()
    {
        Reset();
    }

    public void Reset()
    {
        foreach (Transform child in transform)
        {
            if (countText != null)
            {
                countText.text.text = "";
            }
            // Any child that is neither the label nor the current score text is destroyed, such as
            // an earlier text still fading out. While countText is null, a child without a
            // ComboCounterText also matches this test and is hidden instead.
            if (child.GetComponent<TextMeshPro>() == comboText || child.GetComponent<ComboCounterText>() == countText)
            {
                child.gameObject.SetActive(false);
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }
    
    public void SetScore(int score)
    {
        if (countText == null)
        {
            countText = Instantiate(counterPrefab);
            countText.transform.SetParent(transform, false);
        }
        countText.gameObject.SetActive(true);
        comboText.gameObject.SetActive(true);
        countText.SetScore(score);
    }

    public void AnimateRemoval()
    {
        comboText.gameObject.SetActive(false);
        if (countText != null)
        {
            countText.AnimateRemoval();
            // Dropping the reference lets the old text destroy itself once it has faded, and makes
            // the next SetScore create a new one.
            countText = null;
        }
    }
}
