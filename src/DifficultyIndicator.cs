/*
 * Shows a difficulty number on a coloured background, repainting at Start (editor included) and
 * whenever difficulty or active state is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DifficultyIndicator : MonoBehaviour
{

    [SerializeField] private UnityEngine.UI.ProceduralImage.ProceduralImage backgroundImage = null;
    [SerializeField] private TextMeshProUGUI text = null;

    [SerializeField] private int difficulty = 1;
    [SerializeField] private bool active = true;

    public int Difficulty
    {
        get
        {
            return difficulty;
        }
    }

    public bool Active
    {
        get
        {
            return active;
        }
    }

    private void Start()
    {
        ConfigureView();
    }

    private void ConfigureView()
    {
        // Inactive indicators ask for the colour of -1 instead, while the text keeps the real
        // value: difficulty 3 inactive shows "3" in that colour.
        backgroundImage.color = PrivariaColorUtility.GetDifficultyColor(active ? difficulty : -1);
        text.text = difficulty.ToString();
    }

    public void SetDifficulty (int diff)
    {
        difficulty = diff;
        ConfigureView();
    }

    public void SetActive (bool active)
    {
        this.active = active;
        ConfigureView();
    }
}
