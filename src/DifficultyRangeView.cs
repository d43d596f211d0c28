/*
 * Shows a difficulty span with two indicators, collapsing to a single indicator when both ends are
 * equal.
 */
using TMPro;
using UnityEngine;

public class DifficultyRangeView : MonoBehaviour
{
    [SerializeField] DifficultyIndicator minIndicator;
    [SerializeField] DifficultyIndicator maxIndicator;
    [SerializeField] TextMeshProUGUI separator;

    public void UpdateRange(int min, int max)
    {
        minIndicator.SetDifficulty(min);
        maxIndicator.SetDifficulty(max);
        // For example, 2 and 4 show both indicators with the separator, while 3 and 3 show only
        // the min indicator.
        var isRange = min != max;
        maxIndicator.gameObject.SetActive(isRange);
        separator.gameObject.SetActive(isRange);
    }
}
