using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局数据（单例）：跳舞物体、音乐列表、动作列表与本地动作
/// </summary>
public class GameInfo
{
    // Built once when the class is first touched, so worker threads that read url get the same instance.
    private static readonly GameInfo _instance = new GameInfo();

    /// <summary>
    /// 识别服务地址（直接识别）
    /// </summary>
    public string url = "https://api.demo-host.example/detect";
    public List<GameObject> allObj = new List<GameObject>(); // 场景中所有跳舞物体
    public List<string> forbiddenMusicList = new List<string>(); // 禁用的歌曲ID
    public Dictionary<string, string> musicList_1 = new Dictionary<string, string>(); // 歌曲名 -> ID
    public Dictionary<string, string> musicList_2 = new Dictionary<string, string>(); // 歌曲名 -> ID
    public Dictionary<string, int> modeDic = new Dictionary<string, int>(); // 动作名 -> ID
    public Dictionary<int, string> localAction = new Dictionary<int, string>(); // 预设序号 -> 动作文本

    public static GameInfo Instance() { return _instance; }

    /// <summary>
    /// 生成上传照片的唯一文件名
    /// </summary>
    public string GenerateFileName()
    {
        return DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
    }
}
