/*
 * Downloads album art textures by URL and keeps each one fetched in memory, through one instance
 * that Lazy builds on first use. DownloadAlbumArt runs as a coroutine and answers through its
 * callback: a cached URL gets true at once with no request, and a failed request gets false and
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;

public sealed class AlbumArtDownloaderSingleton
{
    private static readonly Lazy<AlbumArtDownloader> lazy = new Lazy<AlbumArtDownloader>(() => new AlbumArtDownloader());
    public static AlbumArtDownloader Instance { get { return lazy.Value; } }

    private AlbumArtDownloaderSingleton()
    {
    }
}

public class AlbumArtDownloader 
{
    Dictionary<string, Texture2D> pictureMap = new Dictionary<string, Texture2D>();

    public IEnumerator DownloadAlbumArt(string url, Action<bool, Texture2D> completion)
    {
        PrivariaLogger.Log("Load album art from url: " + url);
        if (pictureMap.ContainsKey(url))
        {
            completion.Invoke(true, pictureMap[url]);
        }
        else {
            using var request = UnityWebRequestTexture.GetTexture(url);

            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                PrivariaLogger.Log(request.error);
                // Failures are not stored, so a later call for this URL requests it again.
                completion.Invoke(false, null);
            }
            else
            {
                var texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
                pictureMap[url] = texture;
                completion.Invoke(true, texture);
            }
        }
    }
}
