using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class AlbumArtImage : MonoBehaviour
{

    public RawImage image;
    public Texture2D placeholderTexture = null;

    private string requestedUrl;

    void Awake()
    {
        // An image assigned in the inspector wins. Otherwise the required RawImage on this object
        // is used.
        if (image == null)
        {
            image = GetComponent<RawImage>();
        }
    }

    /// <summary>
    /// Shows album art for a given URL, loading it from disk if it is already stored there. Will show place holder
    /// whereas tries to download the file.
    /// </summary>
    public void DownloadImage(string url)
    {
        // Remembered so a download still pending for an earlier URL does not replace this art.
        requestedUrl = url;
        // Shows the placeholder right away so a reused cell does not keep the previous art while
        // loading.
        image.texture = placeholderTexture;
        
        if (String.IsNullOrEmpty(url))
        {
            image.texture = placeholderTexture;
            return;
        }

        // The URL is used as a relative file name. For example "a.png" becomes albumArtPath +
        // "/a.png".
        string filepath = GameInfo.albumArtPath + "/" + url;

        if (System.IO.File.Exists(filepath))
        {
            // The 2x2 size is only initial, because LoadImage resizes the texture to the file's
            // dimensions.
            Texture2D localTexture = new Texture2D(2, 2);
            byte[] file = System.IO.File.ReadAllBytes(filepath);
            localTexture.LoadImage(file);
            image.texture = localTexture;
        }
        else
        {
            // The coroutine runs on this component, so deactivating or destroying it stops the
            // download and the callback never runs.
            StartCoroutine(AlbumArtDownloaderSingleton.Instance.DownloadAlbumArt(
            url, (success, texture) =>
            {
                if (url != requestedUrl)
                {
                    return;
                }
                if (success && texture != null)
                {
                    PrivariaLogger.Log("Texture: " + texture.height);
                    PrivariaLogger.Log("Texture: " + texture.width);
                    image.texture = texture;                    
                }
                else
                {
                    image.texture = null;
                }
            }));
        }              
    }
}
