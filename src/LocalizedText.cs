/*
 * Replaces the text of a TextMeshPro component once at startup with the localized string for key,
 * then applies the case setting, adds the optional suffix and invokes textChangedAction. A UI
 * TextMeshProUGUI is tried first, then a world-space TextMeshPro; with neither, nothing happens.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public delegate void LocalizedTextChanged();

public class LocalizedText : MonoBehaviour
{
	public enum TextCase
    {
		Default,
		Uppercase,
		Lowercase,
    }

	public string key;
	public string appendingText = "";
	public TextCase textCase;
	/// <summary>
	/// When true, the text authored on the component is passed to Localized.String as the fallback
	/// argument; when false, null is passed.
	/// </summary>
	public bool useCurrentTextAsFallback = true;
    /// <summary>
    /// This is invoked only from Start, so it must be assigned before Start runs to take effect.
    /// </summary>
    public LocalizedTextChanged textChangedAction;

    // Use this for initialization
    void Start()
	{
		TextMeshProUGUI tmp = GetComponent<TextMeshProUGUI>();
		if (tmp != null)
		{
			tmp.text = LocalizedStringForKey(key, useCurrentTextAsFallback ? tmp.text : null);
			if(textChangedAction != null)
            {
				textChangedAction.Invoke();
            }
			return;
		}

		TextMeshPro worldTmp = GetComponent<TextMeshPro>();
		if(worldTmp != null)
        {
            worldTmp.text = LocalizedStringForKey(key, useCurrentTextAsFallback ? worldTmp.text : null);
            if (textChangedAction != null)
            {
                textChangedAction.Invoke();
            }
        }
	}

	string LocalizedStringForKey(string key, string fallback = null)
	{
		// Case is applied before the suffix, so the suffix keeps its own case: text "Score" with
		// Uppercase and appendingText ":" gives "SCORE:". The suffix is not added again if the
		// localized text already ends with it.
		var localizedString = CaseAdjustedText(Localized.String(key, fallback));
		if (!string.IsNullOrEmpty(appendingText) && !localizedString.EndsWith(appendingText))
		{
			localizedString += appendingText;
		}
		return localizedString;
	}

	string CaseAdjustedText(string text)
	{
        switch (textCase)
        {
            case TextCase.Uppercase:
                return text.ToUpper();
            case TextCase.Lowercase:
                return text.ToLower();
            default:
                return text;
        }
    }
}
