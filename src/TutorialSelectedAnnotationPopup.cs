/*
 * Fills a popup with a song's title and artist taken from an annotation's display name, shows it,
 * then starts loading the cover art and sets the difficulty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Privaria.Gateway.V1;

public class TutorialSelectedAnnotationPopup : PrivariaPopup {

    [SerializeField] private TextMeshProUGUI songText;
    [SerializeField] private AlbumArtImage albumImage;
    [SerializeField] private DifficultyIndicator difficultyIndicator;

    public void ShowWithSong(Song song, Annotation annotation) {
        string artistString = "";
        string songName = "";

        // A display name containing " — " is split into artist before it and title after it, with
        // further parts ignored; otherwise the whole name is the title and the song's artist is
        // used.
        string[] nameParts = annotation.Inline.DisplayName.Split(new string[] { " — " }, System.StringSplitOptions.None);
        if (nameParts.Length > 1) {
            songName = nameParts[1];
            artistString = nameParts[0];
        } else {
            songName = nameParts[0];
            artistString = song.Artist;
        }

        // An empty artist falls back to the song's display name, so the second line is never blank
        // because of a missing artist.
        if (artistString.Equals("")) {
            artistString = song.DisplayName;
        }

        songText.text = string.Format("<color=#CFD8DC>{0}</color>\n- {1}",
                songName,
                artistString
            );

        Show();

        albumImage.DownloadImage(song.CoverArtHref);
        difficultyIndicator.SetDifficulty(annotation.Difficulty);
    }

}
