// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP request through HttpClient (or a file read for file:// URLs),
// started when the object is made and finished in the background; a coroutine that yields it waits until it is done.
// Response header names are upper-cased and "STATUS" first holds the status line, as the engine gives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private volatile float m_Progress;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        private AssetBundle m_AssetBundle;
        private bool assetBundleRead;

        public WWW(string url)
            : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData)
            : this(url, postData, null)
        {
        }

        public WWW(string url, WWWForm form)
            : this(url, form.data, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Task.Run(() => Fetch(url, postData, headers, -1));
        }

        private WWW(string url, int cacheVersion)
        {
            byte[] cached = Caching.Get(url, cacheVersion);
            if (cached != null)
            {
                m_Bytes = cached;
                m_Progress = 1f;
                done = true;
            }
            else
                Task.Run(() => Fetch(url, null, null, cacheVersion));
        }

        // A bundle kept from an earlier download of the same url and version is used at once; otherwise it is downloaded and kept.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, version);
        }

        public bool isDone { get { return done; } }
        public float progress { get { return m_Progress; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public Dictionary<string, string> responseHeaders { get { return m_Headers; } }

        // A new texture each time, sized from the image data.
        public Texture2D texture { get { return Texture2D.FromImageBytes(m_Bytes); } }

        // Null when the download failed or is not a bundle.
        public AssetBundle assetBundle
        {
            get
            {
                if (!assetBundleRead && done)
                {
                    assetBundleRead = true;
                    if (m_Error == null)
                        m_AssetBundle = AssetBundle.FromBytes(m_Bytes);
                }
                return m_AssetBundle;
            }
        }

        public override bool keepWaiting { get { return !done; } }

        public void Dispose()
        {
            cancel.Cancel();
        }

        private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers, int cacheVersion)
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    ReadFile(url);
                else
                    await Send(url, postData, headers);
                if (cacheVersion >= 0 && m_Error == null)
                    Caching.Put(url, cacheVersion, m_Bytes);
            }
            catch (OperationCanceledException)
            {
                m_Error = "Request aborted";
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            m_Progress = 1f;
            done = true;
        }

        private void ReadFile(string url)
        {
            string path = url.Substring("file://".Length);
            while (path.StartsWith("//"))
                path = path.Substring(1);
            path = Uri.UnescapeDataString(path);
            if (!File.Exists(path))
            {
                m_Error = "Couldn't open file " + path;
                return;
            }
            m_Bytes = File.ReadAllBytes(path);
        }

        private async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }

            using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
            {
                Dictionary<string, string> received = new Dictionary<string, string>();
                received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                    received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                    received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                m_Headers = received;

                long? length = response.Content.Headers.ContentLength;
                MemoryStream body = new MemoryStream();
                using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                {
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                    {
                        body.Write(buffer, 0, read);
                        if (length.HasValue && length.Value > 0)
                            m_Progress = Math.Min(0.99f, (float)body.Length / length.Value);
                    }
                }
                m_Bytes = body.ToArray();
                if (!response.IsSuccessStatusCode)
                    m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }
    }
}
