/*
 * A spawned note that colors itself by fret, moves left through its Rigidbody2D, and judges timing
 * against a back line. OnPlayed counts as correct, and reports one point to the controller, until
 * the note's leading left edge is more than lateTimeMargin past the line. After that, Update marks
 * it wrong. Once judged late and off-screen, it destroys itself.
 */
using UnityEngine;



public class TrainingNote : MonoBehaviour
{

    public Rigidbody2D rb;
    public GameObject fillCircle;
    public TextMesh textMesh;
    public int fret;
    public string text;
    public int stringNumber;
    public GameObject backLine;
    public float startPos;
    public TrainingGameController trainingController;
    private SpriteRenderer spriteRenderer;
    private bool seen;
    private bool hasPlayed;
    private float playTimeMargin = 0.015f;
    private float lateTimeMargin = 0.015f;

    public void SetWidth(float width)
    {
        // can't scale fill circle because it would affect the text
        fillCircle.transform.parent = null;
        textMesh.transform.parent = null;
        // Width is set as the raw x scale. The children were detached first so this stretch does
        // not distort them.
        this.transform.localScale = new Vector3(width, this.transform.localScale.y, this.transform.localScale.z);
        fillCircle.transform.SetParent(this.transform);

        float spriteWidth = GetComponent<SpriteRenderer>().bounds.size.x;
        // Leaves a border of 10% of the sprite's height across the width: width 2 and height 1
        // give (2 - 0.1) / 2 = 0.95.
        float fillScaleX = (spriteWidth - GetComponent<SpriteRenderer>().bounds.size.y * 0.1f) / spriteWidth;
        fillCircle.transform.localScale = new Vector3(fillScaleX, 0.9f, 1f);

        textMesh.transform.SetParent(this.transform);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The fill circle's renderer is the one recolored for fret color and for hit or miss
        // feedback.
        spriteRenderer = this.fillCircle.GetComponent<SpriteRenderer>();
        
        if (spriteRenderer != null)
        {
            spriteRenderer.color = GetCircleColor();
        }
        textMesh.text = text;
    }

    // Update is called once per frame
    void Update()
    {
        // make sure to have a back line
        if (backLine == null)
        {
            return;
        }
        // mark as missed on late play.
        if (TimeFromBackline() < -lateTimeMargin && !seen)
        {
            seen = true;
            if (!hasPlayed)
            {
                OnPlayedWrong();
            }
        }
    }

    void OnBecameVisible()
    {
    }

    void OnBecameInvisible()
    {
        // Only notes past the late check are destroyed, so one that has not yet reached the line
        // survives going off-screen.
        if (seen)
        {
            Destroy(this.gameObject);
        }
    }

    public void OnSpeedChanged(float speed)
    {
        this.SetSpeed(speed);
    }

    public void SetSpeed(float speed)
    {
        if (rb)
        {
            rb.velocity = new Vector2(-speed, 0);
        }
    }

    public void OnPlayed()
    {
        // Unity makes a destroyed component compare equal to null, so a play on a removed note is
        // ignored.
        if (this != null && !this.hasPlayed)
        {
            // There is no lower bound here; plays after the late margin are refused because Update
            // has already set hasPlayed.
            if (TimeFromBackline() < playTimeMargin)
            {
                this.hasPlayed = true;
                this.OnPlayedCorrect();
            }
        }
    }

    private float TimeFromBackline()
    {
        if (backLine == null)
        {
            return 0;
        }
        // A stationary note reports 100 seconds, so it is never inside the play window and never
        // late.
        if (Mathf.Abs(rb.velocity.x) < 0.01f)
        {
            return 100;
        }
        float dist = this.transform.localPosition.x - this.transform.localScale.x/2 - this.backLine.transform.localPosition.x;
        return dist / -rb.velocity.x;
    }

    private void OnPlayedCorrect()
    {
        this.SetColor(Color.green);
        if (trainingController != null)
        {
            trainingController.NoteGotScore(1);
        }
        this.hasPlayed = true;
    }

    private void OnPlayedWrong()
    {
        this.SetColor(Color.red);
        this.hasPlayed = true;
    }

    private void SetColor(Color color)
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }
    }

    private Color GetCircleColor()
    {
        switch (fret)
        {
            case 0:
                return Color.gray;
            case 1:
                return Color.magenta;
            case 2:
                return Color.cyan;
            case 3:
                return Color.blue;
            default:
                // Frets above 3 all share black.
                return Color.black;
        }
    }
}
