// Replaces the BeatDetection asset: beat events from the samples of the AudioSource on its object.
using System;
using UnityEngine;

public class BeatDetection : MonoBehaviour
{
    public enum EventType { LowPassDown, SpectrumDown, HighPassDown, RandomBeatDown }

    public class EventInfo
    {
        public EventType messageInfo;
    }

    public delegate void CallBack(EventInfo eventInfo);
    public CallBack CallBackFunction;

    const float Rise = 1.6f;      // energy over its recent average that makes a beat
    const float Floor = 1e-4f;    // mean power below which a band stays quiet (silence)
    const float Refractory = 0.2f;
    const float History = 1f;     // seconds the running average remembers

    AudioSource source;
    float lastTime = -1, low, nextRandom;
    readonly float[] average = new float[3], lastBeat = new float[3];
    readonly System.Random random = new System.Random();
    float[] buffer = new float[0];

    void Update()
    {
        if (source == null) source = GetComponent<AudioSource>();
        AudioClip clip = source != null ? source.clip : null;
        if (clip == null || !source.isPlaying) { lastTime = -1; return; }
        float now = source.time;
        if (lastTime < 0 || now < lastTime)
        {
            // Playback (re)started: begin a new history.
            lastTime = now; low = 0;
            Array.Clear(average); Array.Fill(lastBeat, -1f);
            nextRandom = now + NextGap();
            return;
        }
        int channels = Math.Max(1, clip.channels), start = (int)(lastTime * clip.frequency);
        int count = Math.Min((int)(now * clip.frequency), clip.samples) - start;
        float dt = now - lastTime;
        lastTime = now;
        if (count > 0)
        {
            if (buffer.Length != count * channels) buffer = new float[count * channels];
            clip.GetData(buffer, start);
            // One-pole low pass at about 150 Hz; the high band is what it leaves.
            float a = 1 - (float)Math.Exp(-2 * Math.PI * 150 / clip.frequency);
            double eLow = 0, eAll = 0, eHigh = 0;
            for (int i = 0; i < count; i++)
            {
                float s = 0;
                for (int c = 0; c < channels; c++) s += buffer[i * channels + c];
                s /= channels;
                low += a * (s - low);
                eLow += low * low; eAll += s * s; eHigh += (s - low) * (s - low);
            }
            Band(0, (float)(eLow / count), now, dt, EventType.LowPassDown);
            Band(1, (float)(eAll / count), now, dt, EventType.SpectrumDown);
            Band(2, (float)(eHigh / count), now, dt, EventType.HighPassDown);
        }
        if (now >= nextRandom)
        {
            nextRandom = now + NextGap();
            Fire(EventType.RandomBeatDown);
        }
    }

    void Band(int band, float energy, float now, float dt, EventType type)
    {
        bool beat = energy > Floor && energy > average[band] * Rise && now - lastBeat[band] >= Refractory;
        average[band] += (energy - average[band]) * Math.Min(1f, dt / History);
        if (!beat) return;
        lastBeat[band] = now;
        Fire(type);
    }

    float NextGap() => 0.4f + (float)random.NextDouble() * 1.1f;

    void Fire(EventType type) => CallBackFunction?.Invoke(new EventInfo { messageInfo = type });
}
