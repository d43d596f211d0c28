/*
 * Popup that shows the chosen song's artist and title with the annotation's name. It opens through
 * the base class's Show and then starts loading the cover art.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectedAnnotationPopup : PrivariaPopup
{
    [SerializeField] AlbumArtImage albumImage;
    [SerializeField] TextMeshProUGUI songText;
    [SerializeField] TextMeshProUGUI annotationText;

    public void ShowWithSong(Privaria.Gateway.V1.Song song, Privaria.Gateway.V1.Annotation annotation)
    {
        songText.text = string.Format("<b>{0}</b>\n- {1}", song.Artist, song.DisplayName);
        var time = "";
        annotationText.text = string.Format("{0}\n{1}", annotation.Inline.DisplayName, time);
        Show();

        albumImage.DownloadImage(song.CoverArtHref);
    }
}
