// Stand-in for the engine (UnityEngine): Resources.Load from the Resources folder beside the build, and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // The same path and type give the same asset object; a missing file gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            lock (cache)
            {
                if (!cache.TryGetValue((path, systemTypeInstance), out var asset))
                {
                    asset = Read(path, systemTypeInstance);
                    if (asset is null) return null;
                    cache[(path, systemTypeInstance)] = asset;
                }
                return asset;
            }
        }

        static string Find(string path, params string[] extensions)
        {
            foreach (var ext in extensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        static Object Read(string path, Type type)
        {
            string name = Path.GetFileName(path), file;
            if (type == typeof(TextAsset))
                return (file = Find(path, ".txt")) == null ? null : new TextAsset { name = name, text = File.ReadAllText(file) };
            if (type == typeof(Texture2D))
            {
                if ((file = Find(path, ".png", ".jpg", ".jpeg")) == null) return null;
                var tex = new Texture2D(2, 2) { name = name };
                return tex.LoadImage(File.ReadAllBytes(file)) ? tex : null;
            }
            if (type == typeof(Sprite))
            {
                var tex = Load<Texture2D>(path);
                // Any image file gives a sprite in this stub, whatever its import settings, where
                // Unity gives one only for a texture imported as a sprite.
                return tex == null ? null : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            if (type == typeof(AudioClip))
                return (file = Find(path, ".wav")) == null ? null : AudioClip.FromWav(file);
            if (type == typeof(GameObject))
                return (file = Find(path, ".prefab")) == null ? null : StandIn.PrefabText.Parse(File.ReadAllText(file));
            // Any other type throws in this stub, where Unity loads any asset type kept under
            // Resources.
            throw new NotSupportedException("Resources.Load of " + type.Name);
        }
    }
}
