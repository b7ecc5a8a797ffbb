// Stand-in for the sound manager plug-in's namespace: plays and stops an audio source (no audio here).
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManager
    {
        public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip) => source.Play();
        public static void StopSoundManaged(this AudioSource source) => source.Stop();
    }
}
