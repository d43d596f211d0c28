using UnityEngine;
/// <summary>
/// Chord area that shows a tip and line segments
/// </summary>
public class Chord : MonoBehaviour
{
    [SerializeField]
    public TextMesh textMesh;
    [SerializeField]
    public TextMesh shadowTextMesh;
    [SerializeField]
    public GameObject leftLine;
    [SerializeField]
    public GameObject topLine;
    [SerializeField]
    public GameObject rightLine;
    public GameController gameController;

    public float width
    {
        get
        {
            return totalWidth;
        }
    }
    public float startPos;
    public string text;
    public bool isAreaStart = false;
    private float shadowY;
    private float shadowX;
    private float totalWidth = 0;

    public float showTime;
    public float hideTime;
    private bool isActive = false;

    /// <summary>
    /// Method for setting if is active
    /// </summary>
    public void SetActive(bool active)
    {
        isActive = active;
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Method for getting if is active
    /// </summary>
    public bool IsActive()
    {
        return isActive;
    }

    /// <summary>
    /// Calculate inset of mesh text
    /// </summary>
    private void Awake()
    {
        // The shadow offset is measured once from the prefab layout so that moving the text keeps
        // the shadow at the same relative position.
        shadowY = shadowTextMesh.transform.localPosition.y - textMesh.transform.localPosition.y;
        shadowX = shadowTextMesh.transform.localPosition.x - textMesh.transform.localPosition.x;
    }

    // Start is called before the first frame update
    void Start()
    {
        textMesh.text = text;
        shadowTextMesh.text = text;
        if (gameController == null)
        {
            Destroy(gameObject);
        }
    }

    public void Configure(string text, GameController gameController, Transform parent, float startPos)
    {
        this.text = text;
        this.gameController = gameController;
        this.transform.SetParent(parent, false);

        this.startPos = startPos;

        // Lines stay hidden until ShowChordArea is called with a width.
        ShowChordArea(false);

        // Move mesh text and shadow text to the left
        UpdateTextPosition(new Vector3(WantedTextInset(), textMesh.transform.localPosition.y, textMesh.transform.localPosition.z));

        CalculateTotalWidth();
    }

    /// <summary>
    /// Method for showing chord area
    /// </summary>
    /// <param name="width">Width of chord area</param>
    public void ShowChordArea(float width)
    {
        UpdateTextPosition(new Vector3(WantedTextInset(), textMesh.transform.localPosition.y, textMesh.transform.localPosition.z));

        // Show lines
        ShowChordArea(true);
        // Adjust bottom line
        AdjustBottomLines(width);
        isAreaStart = false;

        CalculateTotalWidth();
    }

    private void CalculateTotalWidth()
    {
        // Width runs from the origin to the outer edge of the right line, so it is only up to date
        // after the lines are placed.
        totalWidth = rightLine.transform.localPosition.x + rightLine.transform.localScale.x / 2;
    }

    /// <summary>
    /// Method for updating mesh text and shadow text to a new position
    /// </summary>
    /// <param name="position">New position</param>
    private void UpdateTextPosition(Vector3 position)
    {
        textMesh.transform.localPosition = position;
        shadowTextMesh.transform.localPosition = new Vector3(position.x + shadowX, position.y + shadowY, shadowTextMesh.transform.localPosition.z);
    }

    /// <summary>
    /// Method for updating bottom line length with a specific width
    /// </summary>
    /// <param name="width">Width of bottom line</param>
    private void AdjustBottomLines(float width)
    {
        Vector3 scale = topLine.transform.localScale;
        Vector3 position = topLine.transform.localPosition;

        float previousXscale = scale.x;

        // The top line stops half a right-line width short, so the right line centred on its end
        // finishes at exactly width.
        scale.x = width - rightLine.transform.localScale.x / 2;
        // Moves the top line's centre by half the change in length, keeping its left end where it
        // was.
        position.x += (width / 2 - previousXscale / 2) - rightLine.transform.localScale.x / 4;
        topLine.transform.localScale = scale;
        topLine.transform.localPosition = position;

        Vector3 rightPosition = rightLine.transform.localPosition;
        rightPosition.x = topLine.transform.localPosition.x + topLine.transform.localScale.x / 2;
        rightLine.transform.localPosition = rightPosition;

        Vector3 leftLinePosition = leftLine.transform.localPosition;
        // The left line's left edge is placed at x = 0.
        leftLinePosition.x = leftLine.transform.localScale.x / 2;
        leftLine.transform.localPosition = leftLinePosition;
    }

    /// <summary>
    /// Method for hiding and showing chord area lines
    /// </summary>
    /// <param name="show"></param>
    private void ShowChordArea(bool show)
    {
        leftLine.GetComponent<SpriteRenderer>().enabled = show;
        topLine.GetComponent<SpriteRenderer>().enabled = show;
        rightLine.GetComponent<SpriteRenderer>().enabled = show;
    }

    /// <summary>
    /// Method for dtermining the best inset of the text
    /// </summary>
    /// <returns></returns>
    private float WantedTextInset()
    {
        // Shorter chord names are moved further right: one character by 0.26 and two by 0.133;
        // longer names get no inset.
        switch (text.Length)
        {
            case 1:
                return 0.26f;
            case 2:
                return 0.133f;
            default:
                return 0;
        }
    }

}
