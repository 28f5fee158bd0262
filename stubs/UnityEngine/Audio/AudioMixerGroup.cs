// Stand-in for Unity's UnityEngine.Audio.AudioMixerGroup (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
