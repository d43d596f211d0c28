// Stand-in for UnityEngine's WWW and UnityEngine.Networking (UnityWebRequest, UnityWebRequestTexture, download
// handlers). Local paths and file:// URLs are read at once (so the game's busy-waits on isDone end); there is no
// network, any other URL answers an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            this.url = url;
            (bytes, error) = LocalFile.Read(url);
        }
        public void Dispose() { }
    }

    internal static class LocalFile
    {
        // (bytes, null) for a readable local file, else (null, error).
        internal static (byte[], string) Read(string url)
        {
            string path = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                path = Uri.UnescapeDataString(url.Substring(7));
            else if (url.Contains("://"))
                return (null, "Cannot resolve destination host");
            try { return (File.ReadAllBytes(path), null); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return (null, "Cannot connect to destination host: " + e.Message);
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data ?? new byte[0];
        public string text => m_Data == null ? "" : Encoding.UTF8.GetString(m_Data);
        public bool isDone { get; internal set; }
        internal virtual void Received() { }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The received bytes are never decoded: every successful read yields a fresh 2 by 2
        /// texture, whatever the file holds. Unity decodes the image data into the texture.
        /// </summary>
        internal override void Received() => texture = new Texture2D(2, 2);
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string url) => new UnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var (bytes, err) = LocalFile.Read(url);
            error = err;
            result = err == null ? Result.Success : Result.ConnectionError;
            responseCode = err == null ? 200 : 0;
            if (downloadHandler != null && err == null)
            {
                downloadHandler.m_Data = bytes;
                downloadHandler.Received();
            }
            if (downloadHandler != null) downloadHandler.isDone = true;
            isDone = true;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }
        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() };
    }
}
