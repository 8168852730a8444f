// Stand-in for the engine (UnityEngine): Texture, Texture2D (real codecs via SkiaSharp), Sprite, WebCamTexture.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // Rows bottom-up as in the engine: index x + y * width, y = 0 is the picture's bottom row.
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mip-chain arguments are ignored in this stub, where Unity stores the
        /// pixels in the format asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
        }

        void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

        static Color Clamp(Color c) => new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), Mathf.Clamp01(c.a));

        /// <summary>
        /// Out-of-range coordinates are always clamped here, where Unity clamps or repeats them
        /// according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(x, 0, width - 1) + Mathf.Clamp(y, 0, height - 1) * width];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[x + y * width] = Clamp(color);
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[i + j * blockWidth] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Clamp(colors[i]);
        }

        /// <summary>
        /// Empty in this stub, so pixel changes show at once, where Unity uploads the changed
        /// pixels to the GPU here.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        public byte[] EncodeToPNG() => Encode(SKEncodedImageFormat.Png, 100);
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality) => Encode(SKEncodedImageFormat.Jpeg, quality);

        byte[] Encode(SKEncodedImageFormat codec, int quality)
        {
            var bytes = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[x + (height - 1 - y) * width];
                    int o = (x + y * width) * 4;
                    bytes[o] = c.r; bytes[o + 1] = c.g; bytes[o + 2] = c.b; bytes[o + 3] = c.a;
                }
            using var bmp = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            Marshal.Copy(bytes, 0, bmp.GetPixels(), bytes.Length);
            using var data = bmp.Encode(codec, quality);
            return data.ToArray();
        }

        // Replaces size and pixels with the decoded picture; false (texture unchanged) when undecodable.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            using var codec = SKCodec.Create(new MemoryStream(data));
            if (codec == null) return false;
            var info = new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            using var bmp = SKBitmap.Decode(codec, info);
            if (bmp == null) return false;
            byte[] bytes = bmp.Bytes;
            Resize(info.Width, info.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int o = (x + y * width) * 4;
                    pixels[x + (height - 1 - y) * width] = new Color32(bytes[o], bytes[o + 1], bytes[o + 2], bytes[o + 3]);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // The stand-in back camera shows the picture file named by WEBCAM_IMAGE.
    public class WebCamTexture : Texture
    {
        static Texture2D picture;
        static string PictureFile => Environment.GetEnvironmentVariable("WEBCAM_IMAGE");

        public static WebCamDevice[] devices => File.Exists(PictureFile ?? "")
            ? new[] { new WebCamDevice { name = "Back Camera", isFrontFacing = false } }
            : new WebCamDevice[0];

        readonly Texture2D frame;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Fixed at false and 0 in this stub, where Unity reports the device's own mirroring and
        /// rotation.
        /// </summary>
        public bool videoVerticallyMirrored => false;
        public int videoRotationAngle => 0;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            lock (typeof(WebCamTexture))
            {
                if (picture == null)
                {
                    picture = new Texture2D(16, 16);
                    if (File.Exists(PictureFile ?? "")) picture.LoadImage(File.ReadAllBytes(PictureFile));
                }
            }
            frame = picture;
            width = frame.width;
            height = frame.height;
            name = deviceName;
        }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Every frame is the same still picture in this stub, unlike the live camera image in
        /// Unity.
        /// </summary>
        public Color[] GetPixels() => frame.GetPixels();
    }
}
