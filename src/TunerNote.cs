/*
 * Represents one string button whose Image colour shows highlight and tuning state. Being in tune
 * is time based: SetInTune stamps the time, and FixedUpdate reports inTune and shows the checkmark
 * for 15 seconds afterward, then clears both and resets the in-tune colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TunerNote : MonoBehaviour
{
    public Color selectedColor = new Color(0.0f/255f, 168f/255f, 211f/255f, 1.0f);
    private bool _inTune = false;
    private Color normalColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    private Color tuneColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    /// <summary>
    /// Starts far in the past so a new note is out of tune; SetOutOfTune resets it the same way.
    /// </summary>
    private float tunedTime = -100000f;
    public string identifier;
    [SerializeField]
    private GameObject checkmark;
    public bool selected;

    public bool inTune {
        get { return this._inTune; }
    }

    private void Awake() {
        // Both colours start from the Image colour set in the editor; tuneColor is what
        // SetHighlighted(false) shows.
        this.normalColor = GetComponent<Image>().color;
        this.tuneColor = GetComponent<Image>().color;
    }

    public void FixedUpdate() {
        if (Time.time - this.tunedTime > 15) {
            this._inTune = false;
            this.checkmark.SetActive(false);
            this.tuneColor = this.normalColor;
            return;
        }

        this._inTune = true;
        this.checkmark.SetActive(true);
    }

    public void SetInTune() {
        this.tunedTime = Time.time;
        this.tuneColor = PrivariaColorUtility.ColorFromString("#38E49E");
    }

    public void SetOutOfTune() {
        // Big negative number to ensure just in case of weird behavior in computations
        this.tunedTime = -100000f;
        this.tuneColor = this.normalColor;
    }

    public void SetHighlighted(bool highlighted) {
        GetComponent<Image>().color = highlighted? selectedColor : this.tuneColor;
    }

    public void SetColor(Color c) {
        GetComponent<Image>().color = c;
    }
}
