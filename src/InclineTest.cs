using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按物体的倾斜角度旋转装饰贴图，并给出装饰所在的行
/// </summary>
public static class InclineTest
{
    /// <summary>
    /// One entry per picture, in order: the picture turned to the incline of main's opaque part (a null picture
    /// gives a null tex), and location, main's widest opaque row counted from the top.
    /// </summary>
    public static List<TextureInfo> getPictures(Texture2D main, params Texture2D[] pictures)
    {
        float angle = 0;
        int location = 0;
        if (main != null)
        {
            Measure(main, out angle, out location);
        }
        List<TextureInfo> list = new List<TextureInfo>();
        foreach (Texture2D picture in pictures)
        {
            list.Add(new TextureInfo { tex = picture == null ? null : Rotate(picture, angle), location = location });
        }
        return list;
    }

    /// <summary>
    /// angle: degrees clockwise from upright of the line through the middles of the bottom and top opaque rows;
    /// location: the middle of the widest opaque rows, from the top. A picture with no opaque pixel gives 0 and its middle row.
    /// </summary>
    private static void Measure(Texture2D main, out float angle, out int location)
    {
        int w = main.width, h = main.height;
        Color[] pixels = main.GetPixels();
        int bottom = -1, top = -1, widest = 0, first = 0, last = 0;
        float bottomMid = 0, topMid = 0;
        // Rows are stored bottom-up, so y grows towards the top of the picture.
        for (int y = 0; y < h; y++)
        {
            int left = -1, right = -1;
            for (int x = 0; x < w; x++)
            {
                if (pixels[y * w + x].a > 0.5f)
                {
                    if (left < 0) { left = x; }
                    right = x;
                }
            }
            if (left < 0) { continue; }
            float mid = (left + right) / 2f;
            if (bottom < 0) { bottom = y; bottomMid = mid; }
            top = y;
            topMid = mid;
            int width = right - left + 1;
            if (width > widest) { widest = width; first = y; last = y; }
            else if (width == widest) { last = y; }
        }
        angle = top > bottom ? Mathf.Atan2(topMid - bottomMid, top - bottom) * Mathf.Rad2Deg : 0;
        location = bottom < 0 ? h / 2 : h - 1 - (first + last) / 2;
    }

    /// <summary>
    /// The picture turned clockwise by angle degrees about its centre (nearest pixel, same size, clear outside).
    /// </summary>
    private static Texture2D Rotate(Texture2D picture, float angle)
    {
        if (Mathf.Abs(angle) < 0.5f) { return picture; }
        int w = picture.width, h = picture.height;
        Color[] src = picture.GetPixels();
        Color[] dst = new Color[w * h];
        float cos = Mathf.Cos(angle * Mathf.Deg2Rad), sin = Mathf.Sin(angle * Mathf.Deg2Rad);
        float cx = (w - 1) / 2f, cy = (h - 1) / 2f;
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Each target pixel reads the source pixel that the clockwise turn brings to it.
                float u = x - cx, v = y - cy;
                int sx = Mathf.RoundToInt(cx + u * cos - v * sin), sy = Mathf.RoundToInt(cy + u * sin + v * cos);
                dst[y * w + x] = sx >= 0 && sx < w && sy >= 0 && sy < h ? src[sy * w + sx] : new Color(0, 0, 0, 0);
            }
        }
        Texture2D tex = new Texture2D(w, h, TextureFormat.ARGB32, false);
        tex.SetPixels(dst);
        tex.Apply();
        return tex;
    }
}
