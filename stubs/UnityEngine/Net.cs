// Stand-in for the engine (UnityEngine): WWW, a GET download on a worker thread (sent to SERVER_URL when set).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        byte[] data = new byte[0];
        string failure;

        public bool isDone => done;
        public byte[] bytes => done ? data : new byte[0];
        /// <summary>Null while loading and after a success; else what went wrong.</summary>
        public string error => done ? failure : null;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using var response = await http.GetAsync(Redirect(url));
                    if (response.IsSuccessStatusCode) data = await response.Content.ReadAsByteArrayAsync();
                    else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { failure = e.Message; } // a failed request leaves bytes empty
                done = true;
            });
        }

        // Sends a request meant for a named host to SERVER_URL instead, keeping path and query.
        internal static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("SERVER_URL");
            return string.IsNullOrEmpty(server) ? url : server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }
    }
}
