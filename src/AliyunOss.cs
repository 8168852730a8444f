/*
 * Uploads byte arrays to one fixed object-storage bucket through a shared instance that is created
 * on first use. Its client is built from the class's constant endpoint and keys. Each upload runs
 * the blocking PutObject call on a thread-pool task and reports the outcome as a bool, logging the
 * message instead of letting the exception escape.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Aliyun.OSS;
using UnityEngine;

/// <summary>
/// 阿里云OSS上传（单例）
/// </summary>
public class AliyunOss
{
    private const string endpoint = "https://oss.demo-host.example";
    private const string accessKeyId = "YOUR_ACCESS_KEY_ID";
    private const string accessKeySecret = "YOUR_ACCESS_KEY_SECRET";
    private const string bucketName = "photo-bucket";

    private static AliyunOss _instance;
    private readonly OssClient client = new OssClient(endpoint, accessKeyId, accessKeySecret);

    public static AliyunOss Instance
    {
        get
        {
            if (_instance == null) { _instance = new AliyunOss(); }
            return _instance;
        }
    }

    /// <summary>
    /// Puts data into the bucket under key on a worker thread: true when stored, false on a failure.
    /// </summary>
    public Task<bool> OssUploadObjectAsync(byte[] data, string key)
    {
        return Task.Run(() =>
        {
            try
            {
                // A null data makes the MemoryStream constructor throw inside the try, so the task
                // returns false with a logged error rather than faulting.
                using (MemoryStream stream = new MemoryStream(data)) { client.PutObject(bucketName, key, stream); }
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("OSS上传失败：" + e.Message);
                return false;
            }
        });
    }
}
