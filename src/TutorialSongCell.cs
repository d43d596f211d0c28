/*
 * Fills a tutorial song row with title, artist, album art and difficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Privaria.Gateway.V1;

public class TutorialSongCell : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI titleText = null;
    [SerializeField] private AlbumArtImage albumArtImage = null;
    [SerializeField] private DifficultyIndicator difficultyIndicator = null;
    public Button button;

    public void ConfigureWithSong(Song song, Annotation annotation)
    {
        string artistName = "";
        string annotationTitle = "";
        // Display names are split on a spaced em dash: "A — B" gives artist A and title B, and "A
        // — B — C" drops C. With no dash the whole name is the title, and the artist comes from
        // the song, or from its display name if that is empty.
        string[] titles = annotation.Inline.DisplayName.Split(new string[] { " — "}, System.StringSplitOptions.None);

        if (titles.Length > 1)
        {
            annotationTitle = titles[1];
            artistName = titles[0];
        } else
        {
            annotationTitle = titles[0];
            artistName = song.Artist;
        }

        if (artistName.Equals(""))
        {
            artistName = song.DisplayName;
        }

        titleText.text = $"{annotationTitle} <color=#CFD8DC>- {artistName}</color>";

        albumArtImage.DownloadImage(song.CoverArtHref);
        difficultyIndicator.SetDifficulty(annotation.Difficulty);
    }
}
