/*
 * Summarises the active filters as a row of icons followed by the max-frets number. It picks one
 * or two playstyle icons and one or two guitar-type icons, lays them out left to right from the
 * parent's left edge and hides unused image slots. The fret text is then placed just after the
 * last icon.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuitarFilterContainer : MonoBehaviour
{
    [SerializeField] Image[] images;
    [SerializeField] TextMeshProUGUI fretText;
    [SerializeField] Sprite[] sprites;

    public void ConfigureWithInfo(SongListFilterInfo info)
    {
        // The sprite lookups index slots 0 to 3 directly and there is one image per possible icon,
        // so any other array size skips the whole update.
        if (sprites.Length != 4 || images.Length != 4)
        {
            PrivariaLogger.Log("Images or sprites array is less than 4!");
            return;
        }
        var shownSprites = new List<Sprite>();
        shownSprites.AddRange(SpritesForPlaystyle(info.playstyle));
        shownSprites.AddRange(SpritesForGuitarType(info.guitarType));

        float width = 0;
        // Each icon keeps its own width, and the next one starts 3 units after it. For example,
        // Finger with Both types at 20 units wide gives lefts 0, 23 and 46; width ends at 66, the
        // fret text sits at 69, and the fourth image is hidden.
        float gap = 3;
        for (int i = 0; i < images.Length; i++)
        {
            var imageView = images[i];
            if (i >= shownSprites.Count)
            {
                imageView.gameObject.SetActive(false);
                continue;
            }

            var sprite = shownSprites[i];

            imageView.gameObject.SetActive(true);
            var rectTransform = imageView.GetComponent<RectTransform>();
            imageView.sprite = sprite;

            var left = width;
            if (i > 0)
            {
                left += gap;
            }

            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, left, rectTransform.rect.width);
            width = left + rectTransform.rect.width;
        }

        var textViewRect = fretText.GetComponent<RectTransform>();
        textViewRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, width + gap, textViewRect.rect.width);
        fretText.text = info.maxFrets.ToString();
    }

    /// <summary>
    /// Sprite slot 0 is finger and slot 1 is plectrum. Any other playstyle, such as Both, shows
    /// both icons.
    /// </summary>
    Sprite[] SpritesForPlaystyle(SongListFilterInfo.GuitarPlaystyle playstyle)
    {
        switch (playstyle)
        {
            case SongListFilterInfo.GuitarPlaystyle.Finger:
                return new Sprite[] { sprites[0] };
            case SongListFilterInfo.GuitarPlaystyle.Plectrum:
                return new Sprite[] { sprites[1] };
            default:
                return new Sprite[] { sprites[0], sprites[1] };
        }
    }

    /// <summary>
    /// Slot 2 is acoustic and slot 3 is electric. Any other type shows both icons.
    /// </summary>
    Sprite[] SpritesForGuitarType(SongListFilterInfo.GuitarType type)
    {
        switch (type)
        {
            case SongListFilterInfo.GuitarType.Acoustic:
                return new Sprite[] { sprites[2] };
            case SongListFilterInfo.GuitarType.Electric:
                return new Sprite[] { sprites[3] };
            default:
                return new Sprite[] { sprites[2], sprites[3] };
        }
    }
}
