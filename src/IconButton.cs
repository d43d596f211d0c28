/*
 * Places an icon left of a text sized to its preferred width, centring the pair in the button.
 * Start, Update and LocalizedText changes call it, but it works only the first time or when the
 * text has changed.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class IconButton : MonoBehaviour
{
    private string lastText;
    private bool hasLaidOutOnce;

    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Image icon;

    private void Awake()
    {
        var localizedText = text.GetComponent<LocalizedText>();

        if (localizedText != null)
        {
            localizedText.textChangedAction = LayoutViewsIfNeeded;
        }
    }

    void Start()
    {
        LayoutViewsIfNeeded();
    }

    private void Update()
    {
        LayoutViewsIfNeeded();
    }

    public void LayoutViewsIfNeeded()
    {
        if (text.text == lastText && hasLaidOutOnce)
        {
            return;
        }

        RectTransform textRect = text.GetComponent<RectTransform>();
        RectTransform iconRect = icon.GetComponent<RectTransform>();

        float textWidth = text.preferredWidth;

        Vector2 parentRectSize = GetComponent<RectTransform>().sizeDelta;
        Vector2 textRectSize = textRect.sizeDelta;
        Vector2 iconRectSize = iconRect.sizeDelta;

        // The vertical gap around the icon doubles as side padding, and the icon-to-text gap is
        // 30% of icon height. Parent 300x60 and icon 40x40 give padding 10, gap 12, and a text at
        // most 228 wide.
        float verticalPadding = (parentRectSize.y - iconRectSize.y)/2f;
        float betweenPadding = iconRectSize.y * 0.30f;

        textRectSize.x = textWidth;
        PrivariaLogger.Log(parentRectSize.x / 2);
        float maxSize = parentRectSize.x - verticalPadding * 2 - iconRectSize.x - betweenPadding;
        if (textRectSize.x > maxSize)
        {
            textRectSize.x = maxSize;
        }

        // Text width 100 puts the text at x 26 and the icon at -56; with centred pivots the pair
        // spans -76 to 76 with a 12 gap.
        float textPosition = (iconRectSize.x / 2 + betweenPadding / 2);

        float iconPosition = textPosition - textRectSize.x / 2 - iconRectSize.x / 2 - betweenPadding;

        textRect.sizeDelta = textRectSize;
        textRect.localPosition = new Vector3(textPosition, 0, 0);
        iconRect.localPosition = new Vector3(iconPosition, 0, 0);

        lastText = text.text;
        hasLaidOutOnce = true;
    }
}
