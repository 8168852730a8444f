using UnityEngine;

/// <summary>
/// 装饰贴图及其在物体上的位置（行）
/// </summary>
public class TextureInfo
{
    public Texture2D tex;
    public int location;
}
