using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

/// <summary>
/// multipart/form-data 表单上传（在工作线程中同步调用）
/// </summary>
public static class HttpUpload
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    /// <summary>
    /// POST the fields, and data as the file part when it is not null; returns the reply's text, or "error" on any failure.
    /// </summary>
    public static string PostFormData(string url, byte[] data, Dictionary<string, string> fields)
    {
        try
        {
            // SERVER_URL takes the place of the URL's scheme and host; the path and query are kept.
            string server = Environment.GetEnvironmentVariable("SERVER_URL");
            if (!string.IsNullOrEmpty(server)) { url = server.TrimEnd('/') + new Uri(url).PathAndQuery; }

            using (MultipartFormDataContent form = new MultipartFormDataContent())
            {
                if (fields != null)
                {
                    foreach (KeyValuePair<string, string> field in fields) { form.Add(new StringContent(field.Value ?? string.Empty), field.Key); }
                }
                if (data != null)
                {
                    ByteArrayContent file = new ByteArrayContent(data);
                    file.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
                    form.Add(file, "file", "image.jpg");
                }
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = form })
                using (HttpResponseMessage reply = client.Send(request))
                {
                    if (!reply.IsSuccessStatusCode) { return "error"; }
                    using (StreamReader reader = new StreamReader(reply.Content.ReadAsStream())) { return reader.ReadToEnd(); }
                }
            }
        }
        catch (Exception) { return "error"; }
    }
}
