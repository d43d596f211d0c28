/*
 * Builds one song row in the list: a title header with annotation views stacked below it, sized
 * through the LayoutElement's minimum height. LayoutWithSongInfo creates the annotation views and
 * must run after Awake has cached the header height and before ApplyFilterSettings, which reads
 * the annotations array. ApplyFilterSettings then shows, hides and re-stacks only the annotations
 * that pass the filter, and hides the whole row when none pass. The expand button flips
 * showAnnotations on the filter object last applied and re-applies it.
 */
using Privaria.Gateway.V1;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SongCell : MonoBehaviour
{
    /// <summary>
    /// Mirrors the filter's showAnnotations as of the last ApplyFilterSettings call; the expand
    /// button reads it to know which way to flip.
    /// </summary>
    bool showAnnotations = false;
    [SerializeField]
    float bottomPadding;
    [SerializeField]
    float annotationsExtraPadding;

    [SerializeField]
    GameObject header;
    [SerializeField]
    SongCellAnnotation annotationPrefab;

    [SerializeField]
    TextMeshProUGUI titleText;
    [SerializeField]
    Image expandImage;
    [SerializeField]
    AlbumArtImage albumArtImage;
    public Button button;

    SongCellAnnotation[] annotations;
    /// <summary>
    /// Kept so the expand button can re-apply the same filter; it is the caller's object, not a
    /// copy, so the flip in OnTappedExpandButton writes into it.
    /// </summary>
    SongListFilterInfo previousFilterInfo;

    // view geometry
    LayoutElement layoutElement;
    float headerHeight;

    void Awake()
    {
        // Cached once and used as the top inset for the first annotation on every layout pass.
        headerHeight = header.GetComponent<RectTransform>().rect.height;
    }

    public void LayoutWithSongInfo(SongInfo songInfo)
    {
        var song = songInfo.song;
        titleText.text = string.Format("{0} <color=#CFD8DC>- {1}</color>", song.DisplayName, song.Artist);

        // load annotations
        List<SongCellAnnotation> annotations = new List<SongCellAnnotation>();
        float newHeight = headerHeight;
        for (int i = 0; i < song.Annotations.Count; i++)
        {
            var annotation = song.Annotations[i];

            SongCellAnnotation annotationView = Instantiate(annotationPrefab);
            annotationView.Configure(song, annotation);
            // Passing false keeps the prefab's local layout values instead of converting them into
            // the cell's space.
            annotationView.transform.SetParent(transform, false);

            annotations.Add(annotationView);
        }
        this.annotations = annotations.ToArray();
        // Positions every annotation and returns the height below the last one; e.g. a 40-high
        // header and two 30-high annotations give 40 + 34 + 34 = 108. ApplyFilterSettings later
        // recomputes this from the matching subset.
        newHeight = LayoutAnnotations(this.annotations, newHeight);
        albumArtImage.DownloadImage(songInfo.song.CoverArtHref);

        GetComponent<LayoutElement>().minHeight = newHeight + bottomPadding;
    }

    public void ApplyFilterSettings(SongListFilterInfo filterInfo)
    {
        showAnnotations = filterInfo.showAnnotations;
        previousFilterInfo = filterInfo;
        // Turns the expand arrow upside down while annotations are shown.
        expandImage.rectTransform.rotation = Quaternion.Euler(0, 0, showAnnotations ? 180 : 0);

        List<SongCellAnnotation> availableAnnotations = new List<SongCellAnnotation>();
        for (int i = 0; i < annotations.Length; i++)
        {
            SongCellAnnotation annotation = annotations[i];
            if (annotation.MatchesFilters(filterInfo))
            {
                // A matching annotation still counts as available when annotations are collapsed,
                // so the row stays visible with only its header.
                annotation.gameObject.SetActive(showAnnotations);
                availableAnnotations.Add(annotation);
            } else
            {
                annotation.gameObject.SetActive(false);

            }
        }

        SongCellAnnotation[] currentAnnotations = availableAnnotations.ToArray();

        if (currentAnnotations.Length == 0)
        {
            // Rows with no matching annotation, including songs that have none at all, drop out of
            // the list entirely.
            gameObject.SetActive(false);
        } else
        {
            gameObject.SetActive(true);

            float newHeight = headerHeight + 7; // some padding under the title
            if (showAnnotations)
            {
                // annotationsExtraPadding is added only when the annotation stack is shown.
                newHeight = LayoutAnnotations(currentAnnotations, newHeight) + annotationsExtraPadding;
            }

            GetComponent<LayoutElement>().minHeight = newHeight + bottomPadding;
        }
    }

    float LayoutAnnotations(SongCellAnnotation[] annotations, float topInset)
    {
        float newHeight = topInset;
        float annotationSpacing = 4;

        for (int i = 0; i < annotations.Length; i++)
        {
            var annotation = annotations[i];
            var rectTransform = annotation.GetComponent<RectTransform>();
            // Pins the annotation's top edge newHeight units below the cell's top while keeping
            // its own height, so annotations stack in array order with 4 units between them.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, newHeight, rectTransform.rect.height);
            newHeight += rectTransform.rect.height + annotationSpacing;
        }
        return newHeight;
    }


    public void OnTappedExpandButton()
    {
        // Null until ApplyFilterSettings has run once, so taps before that do nothing.
        if (previousFilterInfo != null)
        {
            previousFilterInfo.showAnnotations = !showAnnotations;
            ApplyFilterSettings(previousFilterInfo);
        }
    }

}
