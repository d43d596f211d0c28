/*
 * Sets this object's sprite once at startup to the one paired with the player's preferred
 * localization, using two serialized arrays matched by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedSprite : MonoBehaviour
{
    [SerializeField] private Sprite[] sprites;

    [SerializeField] private LocalizationManager.PreferredLocalization[] localizations;

    // Start is called before the first frame update
    void Start()
    {
        // The arrays are parallel: sprites[i] belongs to localizations[i]. If their lengths
        // differ, nothing is changed and the authored sprite stays.
        if (sprites.Length != localizations.Length)
        {
            PrivariaLogger.Log("Sprites and Localizations are not the same length. Returning");
            return;
        }


        var image = gameObject.GetComponent<Image>();
        var spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        for (int i = 0; i < localizations.Length; i++)
        {
            if(LocalizationManager.Instance.preferredLocalization == localizations[i])
            {
                var sprite = sprites[i];
                // A UI Image takes precedence over a SpriteRenderer. With neither component, or
                // with no matching localization, the sprite is left as authored.
                if(image != null)
                {
                    image.sprite = sprite;
                }
                else if(spriteRenderer != null)
                {
                    spriteRenderer.sprite = sprite;
                }
                // Only the first entry that matches the current localization is applied.
                break;
            }
        }
    }
}
