// Stand-in for Unity's engine (UnityEngine.dll): WWW and WWWForm. http(s) URLs are real requests over HttpClient,
// run off the main thread (a coroutine yielding the WWW waits until isDone); file:// URLs and plain paths read
// the file from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly string m_Url;
        private volatile bool m_Done;
        private byte[] m_Bytes;
        private string m_Error;
        private AssetBundle m_Bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                System.Threading.Tasks.Task.Run(delegate { Request(url, postData, headers); });
                return;
            }
            try
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                if (IsBundle(url) && (e is FileNotFoundException || e is DirectoryNotFoundException)) m_Bytes = new byte[0];
                else m_Error = e.Message;
            }
            m_Done = true;
        }

        // An asset bundle that no file holds is missing art: it loads as an empty bundle whose prefabs are placeholders.
        private static bool IsBundle(string url)
        {
            string path = url.Split('?')[0];
            return path.EndsWith(".assetbundle", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase);
        }

        private void Request(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using (HttpResponseMessage response = client.Send(request))
                {
                    m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound && IsBundle(url)) m_Bytes = new byte[0];
                    else if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Done = true;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }

        public string text { get { return TextAsset.Decode(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        // The bundle's prefabs are missing art: its main asset is a blank placeholder.
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || m_Error != null || m_Bytes == null) return null;
                if (m_Bundle == null) m_Bundle = new AssetBundle(Path.GetFileNameWithoutExtension(m_Url.Split('?')[0]));
                return m_Bundle;
            }
        }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
