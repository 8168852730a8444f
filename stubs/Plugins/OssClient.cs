// Replaces the Aliyun OSS SDK (Aliyun.OSS): OssClient.PutObject as a plain HTTP PUT.
using System;
using System.IO;
using System.Net.Http;

namespace Aliyun.OSS
{
    public class PutObjectResult
    {
    }

    public class OssException : Exception
    {
        public OssException(string message) : base(message) { }
    }

    public class OssClient
    {
        static readonly HttpClient http = new HttpClient();
        readonly string host;

        /// <summary>The keys are kept by the real service only; requests here are not signed.</summary>
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            host = endpoint.Contains("://") ? new Uri(endpoint).Host : endpoint.Split('/')[0];
        }

        /// <summary>PUTs content to https://bucket.host/key, or to $SERVER_URL/key when that is set; throws on failure.</summary>
        public PutObjectResult PutObject(string bucketName, string key, Stream content)
        {
            string server = Environment.GetEnvironmentVariable("SERVER_URL");
            string baseUrl = string.IsNullOrEmpty(server) ? "https://" + bucketName + "." + host : server.TrimEnd('/');
            using var request = new HttpRequestMessage(HttpMethod.Put, baseUrl + "/" + key.TrimStart('/')) { Content = new StreamContent(content) };
            using var response = http.Send(request);
            if (!response.IsSuccessStatusCode)
                throw new OssException("PutObject " + key + " failed: " + (int)response.StatusCode + " " + response.ReasonPhrase);
            return new PutObjectResult();
        }
    }
}
