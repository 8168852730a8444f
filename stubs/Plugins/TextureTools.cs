// Replaces the TextureTools helper: crops camera frames, resamples and rotates pictures.
using System;
using UnityEngine;

public static class TextureTools
{
    public enum RectOptions { Center }

    /// <summary>Copies a rect of the frame into a new Texture2D; Center places the rect's size in the frame's middle.</summary>
    public static Texture2D CropWithRect(WebCamTexture texture, Rect rect, RectOptions options)
    {
        int fw = texture.width, fh = texture.height;
        int w = Math.Clamp((int)rect.width, 1, fw), h = Math.Clamp((int)rect.height, 1, fh);
        int x0 = (fw - w) / 2, y0 = (fh - h) / 2;
        Color[] src = texture.GetPixels(), dst = new Color[w * h];
        for (int y = 0; y < h; y++)
            Array.Copy(src, (y0 + y) * fw + x0, dst, y * w, w);
        var result = new Texture2D(w, h);
        result.SetPixels(dst);
        result.Apply();
        return result;
    }

    /// <summary>A width x height copy of src, sampled bilinearly (or by nearest pixel for Point).</summary>
    public static Texture2D scaled(Texture2D src, int width, int height, FilterMode mode)
    {
        int sw = src.width, sh = src.height;
        Color[] s = src.GetPixels(), d = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            float fy = Math.Clamp((y + 0.5f) * sh / height - 0.5f, 0, sh - 1);
            for (int x = 0; x < width; x++)
            {
                float fx = Math.Clamp((x + 0.5f) * sw / width - 0.5f, 0, sw - 1);
                if (mode == FilterMode.Point) { d[y * width + x] = s[(int)Math.Round(fy) * sw + (int)Math.Round(fx)]; continue; }
                int x1 = (int)fx, y1 = (int)fy, x2 = Math.Min(x1 + 1, sw - 1), y2 = Math.Min(y1 + 1, sh - 1);
                float tx = fx - x1, ty = fy - y1;
                d[y * width + x] = Mix(Mix(s[y1 * sw + x1], s[y1 * sw + x2], tx), Mix(s[y2 * sw + x1], s[y2 * sw + x2], tx), ty);
            }
        }
        var result = new Texture2D(width, height);
        result.SetPixels(d);
        result.Apply();
        return result;
    }

    static Color Mix(Color a, Color b, float t)
        => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

    /// <summary>
    /// Turns a width x height pixel array (rows bottom-up) by angle degrees, a multiple of 90,
    /// counter-clockwise when positive; at 90 or -90 the result is height wide and width high.
    /// </summary>
    public static Color32[] RotateImageMatrix(Color32[] matrix, int width, int height, int angle)
    {
        int turns = ((angle / 90) % 4 + 4) % 4;
        var result = new Color32[matrix.Length];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                int i = turns switch
                {
                    1 => x * height + (height - 1 - y),
                    2 => (height - 1 - y) * width + (width - 1 - x),
                    3 => (width - 1 - x) * height + y,
                    _ => y * width + x,
                };
                result[i] = matrix[y * width + x];
            }
        return result;
    }
}
