/*
 * Drives a note display made of several sprites: it measures and resizes them, colors them for
 * highlighting, and shows an in-tune indicator. SetInTune and SetOutOfTune write tunedTime and
 * tuneColor. FixedUpdate reads tunedTime to keep the indicator visible for 15 seconds and then
 * resets tuneColor. SetHighlighted is the only method that applies tuneColor to the sprites. Awake
 * must run first so that normalColor holds the first sprite's own color.
 */
using UnityEngine;

public class OldTunerNote : MonoBehaviour
{
    [SerializeField]
    private TunerController tunerController;
    [SerializeField]
    private GameObject[] sprites;
    [SerializeField]
    private GameObject inTune;

    public Color selectedColor = new Color(0, 168f / 255f, 211f / 255f, 1);
    public string identifier;

    private float shadowY = 0;
    private float shadowX = 0;

    public bool selected = false;
    private Color notInTuneBallColor;
    private Color normalColor = new Color(0.5f, 0.5f, 0.5f, 1);
    private Color tuneColor = new Color(0.5f, 0.5f, 0.5f, 1);
    /// <summary>
    /// Starts far in the past so that Time.time - tunedTime exceeds 15 from the first step and the
    /// indicator begins hidden.
    /// </summary>
    private float tunedTime = -100000;

    /// <summary>
    /// Sum of the world-space bounds widths of every sprite in the array.
    /// </summary>
    public float width
    {
        get
        {
            float width = 0;
            foreach (GameObject sprite in sprites)
            {
                width += sprite.GetComponent<SpriteRenderer>().bounds.size.x;
            }
            return width;
        }
    }

    /// <summary>
    /// Uses only the second sprite's bounds height and is 0 when there are fewer than two sprites.
    /// </summary>
    public float height
    {
        get
        {
            if (sprites.Length > 1)
            {
                return sprites[1].GetComponent<SpriteRenderer>().bounds.size.y;
            }
            return 0;
        }
    }

    public void FixedUpdate()
    {
        // In-tune state lasts 15 seconds of game time after SetInTune, then tuneColor falls back
        // to normalColor.
        if (Time.time - tunedTime > 15)
        {
            this.inTune.SetActive(false);
            tuneColor = normalColor;
        }
        else
        {
            this.inTune.SetActive(true);
        }
    }

    private void OnMouseDown()
    {
    }
	
	void Awake () {
        // Captures the sprite's starting color before any recoloring, so SetOutOfTune and the
        // timeout can restore it.
        normalColor = sprites[0].GetComponent<SpriteRenderer>().color;
        tuneColor = sprites[0].GetComponent<SpriteRenderer>().color;
	}

    public void SetHeight(float height)
    {
        // Ratio of target to current height, applied to every sprite's y scale. For example, a
        // current height of 2 and a target of 3 multiply each y scale by 1.5.
        float heightScale = height / this.height;

        foreach (GameObject sprite in sprites)
        {
            Vector3 localScale = sprite.transform.localScale;
            localScale.y = localScale.y * heightScale;
            sprite.transform.localScale = localScale;
        }
    }

    public void SetHeightScaled(float height)
    {
        float spriteHeight = this.height;
        Vector3 scale = transform.localScale;
        // Scale per unit of rendered height. With scale.y 1, a sprite height of 2 and a target of
        // 4, x and y both become 2, so the shape keeps its proportions.
        float factor = scale.y / spriteHeight;

        // Scale the ball with the buttons
        scale.y = height * factor;
        scale.x = height * factor;
        transform.localScale = scale;
    }


    public void SetInTune()
    {
        // Only stores the green color; the sprites change color the next time SetHighlighted is
        // called.
        tunedTime = Time.time;
        tuneColor = new Color(0.35f, 0.6f, 0.35f, 1);
    }

    public void SetOutOfTune()
    {
        tunedTime = -100000;
        tuneColor = normalColor;
    }

    public void SetHighlighted(bool highlighted)
    {
        foreach (GameObject sprite in sprites)
        {
            // A highlight overrides the tune color, and unhighlighting shows the green or normal
            // tuneColor, whichever is current.
            sprite.GetComponent<SpriteRenderer>().color = highlighted ? selectedColor : tuneColor;
        }
    }

    public void SetColor(Color c)
    {
        foreach (GameObject sprite in sprites)
        {
            sprite.GetComponent<SpriteRenderer>().color = c;
        }
    }
}
