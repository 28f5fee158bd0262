/*
 * Records from the default microphone into one static clip, converts clips to raw float bytes and
 * back, and plays clips through one shared AudioSource. TryStartRecording must come before
 * EndRecording, which stops the device and returns the clip held between the two calls.
 */
using System;
using UnityEngine;
using GARBEZO;

public class AudioRecorder
{
    public static int SamplingFrequency
    {
        get;
    } = 12000;

    public static int MaxRecordTime
    {
        get;
    } = 10;

    static AudioClip m_Clip;
    /// <summary>
    /// The AudioSource is created on first use, on its own GameObject that is kept across scene
    /// loads, so every PlayAudio call reuses it.
    /// </summary>
    public static AudioSource AudioSource
    {
        get
        {
            if (_audioSource == null)
            {
                var go = new GameObject("audioSourceRoot");
                _audioSource = go.AddComponent<AudioSource>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _audioSource;
        }
    }
    static AudioSource _audioSource = null;

    public static bool TryStartRecording()
    {
        try
        {
            // Any recording still running on the default device is stopped first. The new clip
            // does not loop and holds at most MaxRecordTime seconds at SamplingFrequency.
            Microphone.End(null);
            m_Clip = Microphone.Start(null, false, MaxRecordTime, SamplingFrequency);
        }
        catch
        {
            return false;
        }
        return true;
    }

    public static AudioClip EndRecording()
    {
        Microphone.End(null);
        return m_Clip;
    }

    public static byte[] AudioClipToByteArray(AudioClip clip)
    {
        if (clip == null)
        {
            GARBEZO.D.I?.Assert(false, "");
            return null;
        }
        // Each interleaved sample takes 4 bytes: a 10 s mono clip at 12000 Hz has 120000 samples
        // and gives 480000 bytes.
        float[] samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);

        byte[] bytes = new byte[samples.Length * 4];
        Buffer.BlockCopy(samples, 0, bytes, 0, bytes.Length);
        return bytes;
    }

    public static AudioClip ByteArrayToAudioClip(byte[] bytes)
    {
        // Trailing bytes short of a full float are dropped, and the clip is always built mono at
        // SamplingFrequency.
        float[] floatArray = new float[bytes.Length / 4];
        Buffer.BlockCopy(bytes, 0, floatArray, 0, floatArray.Length * 4);

        var audioClip = AudioClip.Create("RecordClip", floatArray.Length, 1, SamplingFrequency, false);
        audioClip.SetData(floatArray, 0);
        return audioClip;
    }

    public static void PlayAudio(AudioClip clip)
    {
        if (clip == null)
        {
            GARBEZO.D.I?.Assert(false, "");
            return;
        }
        AudioSource.clip = clip;
        AudioSource.mute = false;
        AudioSource.loop = false;
        AudioSource.Play();
    }

}
