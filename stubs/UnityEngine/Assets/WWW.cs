// Stand-in for Unity's WWW: a real HTTP GET (or POST of a body) on a background task, awaited when the game first asks whether it is done. Addresses of the game's server (hosts under .example) go to the machine that GAME_SERVER names, where a stand-in server runs, or fail as an unreachable host (without it, or with GAME_SERVER=off).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : YieldInstruction
    {
        public const string GameServerVariable = "GAME_SERVER";

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly string m_Url;
        private readonly Task<byte[]> m_Task;
        private string m_CachePath;
        private AssetBundle m_Bundle;

        public WWW(string url)
        {
            m_Url = url;
            m_Task = client.GetByteArrayAsync(Address(url));
        }

        public WWW(string url, byte[] postData)
        {
            m_Url = url;
            m_Task = Post(Address(url), postData);
        }

        private static async Task<byte[]> Post(string address, byte[] postData)
        {
            HttpResponseMessage response = await client.PostAsync(address, new ByteArrayContent(postData));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync();
        }

        private WWW(string url, string cachePath)
        {
            m_Url = url;
            m_CachePath = cachePath;
            m_Task = File.Exists(cachePath) ? Task.FromResult(File.ReadAllBytes(cachePath)) : client.GetByteArrayAsync(Address(url));
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, Caching.PathOf(url, version));
        }

        private static string Address(string url)
        {
            Uri uri = new Uri(url);
            string server = Environment.GetEnvironmentVariable(GameServerVariable);
            if (uri.Host.EndsWith(".example") && server != null && server.StartsWith("http"))
            {
                return server.TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        public string url
        {
            get { return m_Url; }
        }

        // The answer is awaited when the game first asks for it, so that a run plays the same way each time.
        public bool isDone
        {
            get { return ((IAsyncResult)m_Task).AsyncWaitHandle.WaitOne(client.Timeout); }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public string error
        {
            get
            {
                if (!isDone || m_Task.Status == TaskStatus.RanToCompletion)
                {
                    return null;
                }
                Exception e = m_Task.Exception == null ? null : m_Task.Exception.GetBaseException();
                return e == null ? "Request cancelled" : e.Message;
            }
        }

        public byte[] bytes
        {
            get { return isDone && error == null ? m_Task.Result : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && isDone && error == null)
                {
                    if (m_CachePath != null && !File.Exists(m_CachePath))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(m_CachePath));
                        File.WriteAllBytes(m_CachePath, m_Task.Result);
                    }
                    m_Bundle = AssetBundle.Blank(Path.GetFileNameWithoutExtension(new Uri(m_Url).AbsolutePath));
                }
                return m_Bundle;
            }
        }

        internal override bool IsWaiting(float startTime)
        {
            return !isDone;
        }

    }

    public static class Caching
    {
        internal static string PathOf(string url, int version)
        {
            string name = Uri.EscapeDataString(new Uri(url).AbsolutePath.Trim('/'));
            return Path.Combine(Application.persistentDataPath, "Caching", name + "@" + version);
        }

        public static bool IsVersionCached(string url, int version)
        {
            return File.Exists(PathOf(url, version));
        }
    }
}
