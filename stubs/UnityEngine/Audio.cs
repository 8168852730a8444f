// Stand-in for the engine (UnityEngine): AudioClip read from WAV files, AudioSource playing on the frame clock (no sound).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] data; // interleaved, -1..1
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length => samples / (float)frequency;

        // Reads a RIFF WAV file with 8- or 16-bit PCM samples, mono or stereo.
        internal static AudioClip FromWav(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                throw new InvalidDataException("not a WAV file: " + path);
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            int bits = 16;
            for (int p = 12; p + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, p, 4);
                int size = BitConverter.ToInt32(b, p + 4), body = p + 8;
                if (id == "fmt ")
                {
                    clip.channels = BitConverter.ToInt16(b, body + 2);
                    clip.frequency = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToInt16(b, body + 14);
                }
                else if (id == "data")
                {
                    size = Math.Min(size, b.Length - body);
                    int count = size / (bits / 8);
                    clip.data = new float[count];
                    for (int i = 0; i < count; i++)
                        clip.data[i] = bits == 8 ? (b[body + i] - 128) / 128f : BitConverter.ToInt16(b, body + i * 2) / 32768f;
                }
                p = body + size + (size & 1);
            }
            if (clip.data == null || clip.channels == 0 || (bits != 8 && bits != 16))
                throw new InvalidDataException("unsupported WAV file: " + path);
            clip.samples = clip.data.Length / clip.channels;
            return clip;
        }

        // Copies interleaved samples starting at sample frame offsetSamples; past the end gives silence.
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
                data[i] = start + i >= 0 && start + i < this.data.Length ? this.data[start + i] : 0f;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> live = new List<AudioSource>();
        [SerializeField] AudioClip current; // copied by Instantiate, as the engine copies a source's clip
        float position;

        public AudioSource() { live.Add(this); }

        public bool isPlaying { get; private set; }

        // Giving a source another clip stops it, as in the engine.
        public AudioClip clip
        {
            get => current;
            set { current = value; isPlaying = false; position = 0; }
        }

        public float time
        {
            get => position;
            set => position = current == null ? 0 : Mathf.Clamp(value, 0, current.length);
        }

        // Play while already playing restarts the clip; after Pause or a set time it goes on from there.
        public void Play()
        {
            if (current == null) return;
            if (isPlaying) position = 0;
            isPlaying = true;
        }

        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; position = 0; }

        // Called by the player once a frame: playing sources move on by dt and stop at the clip's end.
        internal static void AdvanceAll(float dt)
        {
            live.RemoveAll(s => s == null);
            foreach (var s in live)
            {
                if (!s.isPlaying || s.current == null) continue;
                s.position += dt;
                if (s.position >= s.current.length) { s.isPlaying = false; s.position = 0; }
            }
        }
    }
}
