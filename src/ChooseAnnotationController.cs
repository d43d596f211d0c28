/*
 * Screen that lists a song's annotations and opens a popup for the row tapped. Each
 * ConfigureWithSong rebuilds the list from scratch and keeps only rows that pass the current
 * filters. Each kept row's button index and the visibleAnnotations array are built in the same
 * order, so an index from a tap maps straight to its annotation.
 */
using Privaria.Gateway.V1;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ChooseAnnotationController : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI titleText;
    [SerializeField] GameObject contentView;
    [SerializeField] ChooseAnnotationCell annotationCellPrefab;
    [SerializeField] SelectedAnnotationPopup selectedAnnotationPopup;
    [SerializeField] AlbumArtImage albumArtImage;

    public Annotation selectedAnnotation;
    Song song;
    public SongInfo songInfo;

    ChooseAnnotationCell[] annotationCells;
    Annotation[] visibleAnnotations;

    public void ConfigureWithSong(SongInfo songInfo, SongListFilterInfo filterInfo)
    {
        this.songInfo = songInfo;
        this.song = songInfo.song;
        titleText.text = string.Format("<b>{0}</b>\n- <color=#CFD8DC>{1}</color>", song.Artist, song.DisplayName);

        ClearList();

        var cells = new List<ChooseAnnotationCell>();
        var visibleAnnotationsList = new List<Annotation>();
        // j counts only kept rows. For example, with annotations A, B and C and B filtered out, A
        // gets index 0, C gets 1, and visibleAnnotations is [A, C].
        int j = 0;
        for (int i = 0; i < song.Annotations.Count; i++)
        {
            var cell = Instantiate(annotationCellPrefab);
            var annotation = song.Annotations[i];
            cell.Configure(song, annotation);

            if (cell.MatchesFilters(filterInfo))
            {
                // Copied into a variable scoped to this iteration, so each listener keeps its own
                // value instead of reading j after the loop.
                int index = j;
                cell.button.onClick.AddListener(() =>
                {
                    OnAnnotationSelected(index);
                });
                // Passing false keeps the prefab's local layout rather than its world position.
                cell.transform.SetParent(contentView.transform, false);
                cells.Add(cell);
                visibleAnnotationsList.Add(annotation);
                j += 1;
            }
            else
            {
                // Rows that fail the filters exist only long enough to be configured and tested.
                Destroy(cell.gameObject);
            }
        }

        albumArtImage.DownloadImage(this.songInfo.song.CoverArtHref);
        annotationCells = cells.ToArray();
        visibleAnnotations = visibleAnnotationsList.ToArray();
    }

    void ClearList()
    {
        // Walks backwards because detaching a child shifts the indices of the children after it.
        for (int i = contentView.transform.childCount - 1; i >= 0; i--)
        {
            var child = contentView.transform.GetChild(i);
            // Destroy only takes effect at the end of the frame, so the child is detached first to
            // drop it from the content view at once.
            child.transform.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    public void OnAnnotationSelected(int index)
    {
        selectedAnnotation = visibleAnnotations[index];
        selectedAnnotationPopup.ShowWithSong(song, selectedAnnotation);
    }
}
