/*
 * Represents one scrolling note: it shows its fret number, takes a colour from the fret, moves
 * left through its Rigidbody, and judges itself against the back line. It reports to
 * GameController3D at most once, either as a hit through OnPlayed or autoplay, or as a miss when
 * it passes the line unplayed. Once it is past the line and out of view, it destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Note3D : MonoBehaviour
{
    public TextMesh textMesh;
    public int fret;
    public string text;
    public int stringNumber;
    public GameObject backLine;
    public float startPos;
    public GameController3D gameController;
    public Rigidbody rb;
    public bool autoPlay;
    SpriteRenderer spriteRenderer;

    /// <summary>
    /// Hit window: a play counts from 0.3 s before the note reaches the back line until 0.15 s
    /// after, when Update marks a miss.
    /// </summary>
    float playTimeMargin = 0.3f;
    float lateTimeMargin = 0.15f;

    bool seen = false;
    bool hasPlayed = false;

    public void Configure(GameController3D gameController, int fret, int stringNumber, Transform parent, GameObject backLine, float startPos)
    {
        text = fret.ToString();
        this.gameController = gameController;
        this.fret = fret;
        this.stringNumber = stringNumber;
        transform.SetParent(parent);
        this.backLine = backLine;
        this.startPos = startPos;
    }

    void Start()
    {
        SetColor(GetCircleColor());
        textMesh.text = text;
    }

    public void SetSpeed(float speed)
    {
        rb.velocity = new Vector3(-speed, 0, 0);
    }

    public void OnSpeedChanged(float speed)
    {
        SetSpeed(speed);
    }

    void Update()
    {
        if (backLine == null) return;

        if (autoPlay)
        {
            // Autoplay hits each note not yet played as it reaches the back line.
            if (TimeFromBackline() < 0.01 && !seen && !hasPlayed)
            {
                seen = true;
                hasPlayed = true;

                OnPlayedCorrect();
            }
        }

        // Past the late margin the note is marked seen, and if nobody played it, it scores as a
        // miss.
        if (TimeFromBackline() < -lateTimeMargin)
        {
            if (!seen)
            {
                seen = true;
                if (!hasPlayed)
                {
                    OnPlayedWrong();
                }
            }
        }
    }

    void OnBecameVisible()
    {
    }

    /// <summary>
    /// Notes that leave view before reaching the line survive, because only seen notes are
    /// destroyed.
    /// </summary>
    void OnBecameInvisible()
    {
        if (seen) Destroy(gameObject);
    }

    public void OnPlayed()
    {
        if (this != null && !hasPlayed && TimeFromBackline() < playTimeMargin)
        {
            hasPlayed = true;
            OnPlayedCorrect();
        }
    }

    /// <summary>
    /// Seconds until the note's left edge meets the back line's right edge, found as gap over
    /// leftward speed; for example, 6 units at velocity −12 gives 0.5. The value is negative once
    /// the note is past. A nearly stationary note returns 100, so it is never judged.
    /// </summary>
    float TimeFromBackline()
    {
        if (backLine == null)
            return 0;

        if (Math.Abs(rb.velocity.x) < 0.01f)
            return 100;

        return (transform.localPosition.x - transform.localScale.x / 2f - (backLine.transform.localPosition.x + backLine.transform.localScale.x / 2f)) / -rb.velocity.x;
    }

    void OnPlayedCorrect()
    {
        SetColor(Color.green);
        if (gameController != null)
            gameController.NoteGotScore(1);
        hasPlayed = true;
    }

    void OnPlayedWrong()
    {
        SetColor(Color.red);
        hasPlayed = true;
        if (gameController != null)
            gameController.NoteGotScore(0);
    }

    void SetColor(Color color)
    {
        this.gameObject.GetComponent<Renderer>().material.color = color;
    }

    Color GetCircleColor()
    {
        switch (fret)
        {
            case 0: return Color.gray;
            case 1: return Color.magenta;
            case 2: return Color.cyan;
            case 3: return Color.blue;
            default: return Color.black;
        }
    }
}
