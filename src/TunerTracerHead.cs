/*
 * Represents the needle's head, built from several sprites plus a text label that shows cents. Its
 * size getters add up sprite bounds the first time they are read and cache the result.
 */
using UnityEngine;
using TMPro;

public class TunerTracerHead : MonoBehaviour
{
    [SerializeField]
    private GameObject[] sprites;
    [SerializeField]
    private TextMeshPro textMesh;

    private float actualHeight;
    private float actualWidth;

    public float totalHeight {
        get {
            // Caches only a positive result, so a zero height is worked out again on each read;
            // with fewer than two sprites it stays zero.
            if (this.actualHeight > 0) {
                return this.actualHeight;
            }

            float r = 0f;
            if (this.sprites.Length > 1) {
                r += this.sprites[0].GetComponent<SpriteRenderer>().bounds.size.y;
                r += this.sprites[1].GetComponent<SpriteRenderer>().bounds.size.y;
            }

            this.actualHeight = r;
            return r;
        }

    }

    public float totalWidth {
        get {
            if (this.actualWidth > 0) {
                return this.actualWidth;
            }

            float r = 0f;
            // Adds the widths of every sprite after the first, but only when there are more than
            // two sprites.
            if (this.sprites.Length > 2) {
                for (int i = 1; i < this.sprites.Length; ++i) {
                    r += this.sprites[i].GetComponent<SpriteRenderer>().bounds.size.x;
                }
            }

            this.actualWidth = r;
            return r;
        }
    }

    public void SetColor(Color color) {
        foreach (var sprite in this.sprites) {
            sprite.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void SetText(string text) {
        this.textMesh.text = text;
    }

    void Update() {
    }
}
